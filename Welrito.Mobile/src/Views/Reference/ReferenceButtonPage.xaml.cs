/*
 * Builds a reference page that can fill its content area with a chosen number of identically
 * styled buttons. The constructor passes a logger for this class to the base page, loads the XAML,
 * then runs Build, which adds nothing.
 */
using NLog;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using System.Collections.Generic;
using Welrito.Mobile.Views.Base;
using Sharpnado.Shades;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Reference
{
    public partial class ReferenceButtonPage : PrismPageWithNavigationHeaderBase
    {
        public ReferenceButtonPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // Build follows InitializeComponent so that XAML-defined elements such as
            // ContentHolderStack exist before any code adds to them.
            Build();
        }

        private void Build()
        {
        }

        /// <summary>
        /// Buttons are labelled Sample0, Sample1, and so on; a count of zero or less still appends
        /// an empty StackLayout.
        /// </summary>
        private void AddPerformanceTestButtons(int numberOfElements)
        {
            // The batch is collected here and added to ContentHolderStack in one call after the
            // loop.
            var stackLayout = new StackLayout();
            for (int i = 0; i < numberOfElements; i++)
            {
                // Every iteration builds its own configuration, gradient brush and shade list, so
                // no objects are shared between buttons.
                var customButtonWithConfiguration = new CustomButton
                {
                    ButtonConfig = new ContainedButtonConfiguration
                    {
                        Text = "Sample" + i,
                        FontSize = 17,
                        Color = Color.Red,
                        FontFamily = "Lato-Bold",
                        ButtonBackground = new LinearGradientBrush(new GradientStopCollection
                        {
                            new GradientStop(Color.Red, 0f),
                            new GradientStop(Color.Blue, 1f),
                        }),
                        IconGlyph = "\uF6A8",
                        IconFontFamily = Device.RuntimePlatform == "Android" ? "Fonts/fa-regular-400.ttf#Font Awesome 5 Pro Regular" : "FontAwesome5Pro-Regular",
                        IconSize = 17,
                        Shades = new List<Shade>
                {
                    new Shade
                    {
                        // The shadow drops 3 units below the button with no sideways shift.
                        Offset = new Point(0, 3),
                        BlurRadius = 6,
                        Color = Color.Red
                    }
                }
                    }
                };
                stackLayout.Children.Add(customButtonWithConfiguration);

            }
            ContentHolderStack.Children.Add(stackLayout);
        }
    }
}
