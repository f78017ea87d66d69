/*
 * Shows the learn-path tab as a LearnPathContentView built for landscape or portrait from the
 * device orientation service at construction. The view then hands a rebuild command out through
 * its binding, so the bound view model can replace the content with a new orientation and opacity.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.ViewModels.LearnPath;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnPath : Base.PrismTabContentViewWithNavigationHeaderBase, Interfaces.UI.IPartialViewsAware
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each access returns a new one-element array holding only SpecialOfferCountdown.
        /// </summary>
        public IReadOnlyList<BindableObject> PartialViews => new[]
        {
            SpecialOfferCountdown
        };

        public AsyncCommand<BuildViewCommandParameter> BuildViewCommand
        {
            get => (AsyncCommand<BuildViewCommandParameter>)GetValue(BuildViewCommandProperty);
            set => SetValue(BuildViewCommandProperty, value);
        }
        public static readonly BindableProperty BuildViewCommandProperty =
           BindableProperty.Create(nameof(BuildViewCommand), typeof(AsyncCommand<BuildViewCommandParameter>), typeof(LearnPath), null, BindingMode.OneWayToSource); 



        public LearnPath()
        {
            InitializeComponent();

            // The landscape flag is true only for Landscape; any other orientation value builds
            // the portrait layout.
            var deviceOrientationService = Prism.PrismApplicationBase.Current.Container.Resolve<IDeviceOrientationService>();
            var content = new LearnPathContentView(
                deviceOrientationService.CurrentOrientation == Xamarin.Essentials.DisplayOrientation.Landscape)
            {
                Opacity = 1
            };

            Content = content;

            BuildViewCommand = new AsyncCommand<BuildViewCommandParameter>(parameter =>
            {
                try
                {
                    // Replacing Content drops the previous view. Errors are logged and swallowed,
                    // so the old content stays and the returned task still completes.
                    Content = new LearnPathContentView(parameter.DisplayOrientation == Xamarin.Essentials.DisplayOrientation.Landscape)
                    {
                        Opacity = parameter.Opacity
                    };
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error when creating ContentView In Learn path");
                }
                return Task.CompletedTask;
            });

            // OneWayToSource pushes this view's command into the BindingContext's
            // BuildViewCommand, so the command must already be assigned above.
            this.SetBinding(BuildViewCommandProperty, nameof(BuildViewCommand));
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // The bottom inset is left at zero.
            Padding = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);
        }
    }
}
