using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class BoxViewWithBackgroundCornerIssueFix : BoxView
    {
        // If this issue is to be resolved at some point in the Forms updates, this class should be removed:
        // https://github.com/xamarin/Xamarin.Forms/issues/8007
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Re-raising BackgroundColor on every CornerRadius change makes renderers reapply the
            // background with the new corners.
            if (propertyName == CornerRadiusProperty.PropertyName)
            {
                OnPropertyChanged(BackgroundColorProperty.PropertyName);
            }
        }
    }
}
