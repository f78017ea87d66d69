/*
 * Base class for platform location fetchers. It reads the main display's width, height (in pixels)
 * and density once, when constructed, and exposes them as nullable values that stay null if
 * reading fails. GetNativeUILocationInfo wraps the subclass lookup and turns any exception into a
 * logged null, which TutorialView treats as a step to skip.
 */
using Xamarin.Forms;


using System;

using NLog;
using Xamarin.Essentials;



namespace Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher
{
    public abstract class AbstractUILocationFetcher : IUILocationFetcher
    {
        public double? Width { get; private set; }
        public double? Height { get; private set; }
        public double? Density { get; private set; }


        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public AbstractUILocationFetcher()
        {
            SetScreenBounds();
        }

        /// <summary>
        /// Never throws; any failure in the subclass yields null.
        /// </summary>
        public NativeUILocationInfo GetNativeUILocationInfo(VisualElement view)
        {
            try
            {
                return InternalGetNativeUILocationInfo(view);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Something went wrong getting native ui location");
            }

            return null;
        }

        protected abstract NativeUILocationInfo InternalGetNativeUILocationInfo(VisualElement view);

        /// <summary>
        /// Called only from the constructor; on failure the error is logged and the values stay
        /// null.
        /// </summary>
        private void SetScreenBounds()
        {
            try
            {
                if (Width != null && Height != null && Density != null)
                {
                    return;
                }

                DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;

                Width = displayInfo.Width;
                Height = displayInfo.Height;
                Density = displayInfo.Density;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Something went wrong setting screen bounds");
            }
        }
    }
}
