using Welrito.Mobile.Enums;
using Xamarin.Forms;

namespace Welrito.Mobile.Extensions
{
    public static class PageExtension
    {
        /// <summary>
        /// True when the page has a real size that differs from the previous one passed in.
        /// </summary>
        public static bool IsSizeAllocated(this VisualElement page, double previousWidth, double previousHeight)
        {
            return page.Width > 0 && page.Height > 0 && (page.Width != previousWidth || page.Height != previousHeight);
        }

        /// <summary>
        /// True when the page has a real size that differs from the previous one by at least the
        /// tolerance in width or height.
        /// </summary>
        public static bool IsSizeAllocated(this VisualElement page, double previousWidth, double previousHeight, double tolerance)
        {
            return page.Width > 0 && page.Height > 0
                   && (Math.Abs(page.Width - previousWidth) >= tolerance || Math.Abs(page.Height - previousHeight) >= tolerance);
        }

        /// <summary>
        /// Sorts by the shorter side: below 360 small phones, below 600 phones, else tablets.
        /// </summary>
        public static DeviceScreenSize GetScreenSize(this VisualElement page)
        {
            var shortSide = Math.Min(page.Width, page.Height);
            return shortSide < 360 ? DeviceScreenSize.Small
                 : shortSide < 600 ? DeviceScreenSize.Medium
                 : DeviceScreenSize.Large;
        }
    }
}
