using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
#if WELRITO_OTHER_APP // the App part below is another app's version (PracticeDay/Challenges); App.xaml.cs is built
using DryIoc;
using NLog.Targets;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.ApplicationInsights;
using Prism.Plugin.Popups;
#endif
using Welrito.Common;
#if WELRITO_OTHER_APP
using Welrito.Mobile.Common;
using Welrito.Mobile.Common.Subscriptions;
using Welrito.Mobile.Navigation;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.Services;
using Welrito.Mobile.Services.Caching;
using Welrito.Mobile.Utils;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.Views;
using Welrito.ThrottledNLog;
#endif

namespace Welrito.Mobile
{
#if WELRITO_OTHER_APP
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        private static Logger? logger;

        public App() : this(null)
        {
        }

        public App(IPlatformInitializer? initializer) : base(initializer)
        {
        }

        private static void SetupDefaultValues()
        {
            Helper.DefaultHeader.DefaultResourceTranslationService = DependencyService.Get<IResourceTranslationService>();
            Helper.DefaultHeader.Logger = logger;
        }

        /// <summary>
        /// async void: exceptions here are not observed by a caller, so a failed version lookup
        /// cannot be caught by Prism.
        /// </summary>
        protected override async void OnInitialized()
        {            
            InitializeComponent();
            SetupDefaultValues();

            var pageVersionTable = new PageVersionTable();
            var backendVersion = await pageVersionTable.GetPageVersionInternal();
            var resourceTranslationService = DependencyService.Get<IResourceTranslationService>();
            
            // A mismatch in either direction counts as outdated; only exact equality of the build
            // and the server's app version number lets the normal start path run.
            if (CurrentApp.AppBuild != backendVersion.AppVersion.Number)
            {
                // When the IgnoreAppVersion preference is set, a mismatched build skips the
                // outdated page and starts as if the versions matched, but never shows a pending
                // message.
                if (DependencyService.Get<IPreferencesService>().GetBool(Settings.IgnoreAppVersion, false))
                {
                    await NavigationService.NavigateAsync($"/{nameof(PendingDataAccessResults)}");
                }
                else
                {
                    // The exception is stored on the app before navigating so the outdated page
                    // can read it, including the download URL taken from the backend version.
                    var application = (App) Current;
                    application.FinalException = new AppVersionOutdatedException(
                        new MessageOnlyException(string.Format(resourceTranslationService.Translate("AppOutdated"),
                            CurrentApp.AppBuild,
                            backendVersion.AppVersion.Number)),
                        backendVersion.AppVersion.Url);
                    await NavigationService.NavigateAsync("/AppNotUpToDateNavBarLess");
                }
            }
            else
            {
                // A message is left here by FinishLoginRegisterNavigations when no active
                // challenge was found; it is shown once on the next start and then removed.
                if (Current.Properties.TryGetValue(Settings.MessageForNextPage, out var message))
                {
                    await NavigationService.NavigateAsync($"/{nameof(AppSettings)}");
                    await Task.Delay(100); // wait until the UI rendering thread finishes popping AppSettings and can push the FinalExceptionPopup popup
                    // Removed before pushing the popup so the message is not shown again on a
                    // later start.
                    Current.Properties.Remove(Settings.MessageForNextPage);
                    await NavigationService.NavigateAsync($"/{nameof(FinalExceptionPopup)}", new NavigationParameters
                    {
                        {Constants.Message, message}
                    });
                }
                else
                {
                    await NavigationService.NavigateAsync($"/{nameof(PendingDataAccessResults)}");
                }
            }
        }

        /// <summary>
        /// Only NoActiveChallengeFoundException is handled; any other navigation failure
        /// propagates, and the push notification subscription below is then never started.
        /// </summary>
        public static async Task FinishLoginRegisterNavigations(INavigationService navigation)
        {
            try
            {
                await navigation.NavigateAsync("/PracticeDayChooser");
            }
            catch (NoActiveChallengeFoundException ex)
            {
                logger?.Info(ex, $"no active challenge found for user {DependencyService.Get<IPreferencesService>().GetString(Settings.User)} ({DependencyService.Get<IPreferencesService>().GetGuid(Settings.UserId)}), continue");
#pragma warning disable CS8605
                // The cast yields null when the exception carries no chosen challenge id, and that
                // null is passed on to ChallengeDetail.
                var chosenChallengeId = (Guid?) ex.Data[PracticeDayRestClient.ChosenChallengeIdKey];
#pragma warning restore CS8605
                await navigation.NavigateAsync($"/{nameof(ChallengesOverview)}");
                await Task.Delay(100); // wait until the UI rendering thread finishes popping ChallengesOverview and can push the NoActiveChallengeFoundChallengeInviteTakenPopup popup
                // Stored in the application properties so the message survives into the next
                // OnInitialized if the app is restarted before it is shown.
                Current.Properties[Settings.MessageForNextPage] = ex.Message;
                await navigation.NavigateAsync($"/{nameof(ChallengeDetail)}", new NavigationParameters
                {
                    {Constants.ChallengeId, chosenChallengeId}
                });
                await Task.Delay(100); // wait until the UI rendering thread finishes popping ChallengesOverview and can push the NoActiveChallengeFoundChallengeInviteTakenPopup popup
                await navigation.NavigateAsync($"/{nameof(NoActiveChallengeFoundChallengeInviteTakenPopup)}");
            }

#pragma warning disable CS4014
            // this turns real time push notifications on - not waiting for this task result, because it somehow breaks the app (weird app state without exception being shown)
            CodeFlowSubscriptionManager.Instance.GetIdForDownstreamMessages();
#pragma warning restore CS4014
        }

#pragma warning disable CS0618
        /// <summary>
        /// Builds a view meant for use inside a control template: the TemplateBinding calls pull
        /// BindingContext, Header and Content from the templated parent, so it shows nothing when
        /// used elsewhere.
        /// </summary>
        private View CreateHeaderedBusyHandlingView()
        {
            var view = new ContentView();
            view.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
            view.ControlTemplate = (ControlTemplate) Resources["ControlTemplateViewWithBusyHandling"];

            var grid = new Grid { RowSpacing = 0 };
            // Row 0 holds the header at the shared DefaultHeaderSize; row 1 takes all remaining
            // height for the content.
            grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength) Resources["DefaultHeaderSize"] });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new Helper.DefaultHeader();
            Grid.SetRow(header, 0);
            header.SetBinding(ContentView.ContentProperty, new TemplateBinding("Header"));
            grid.Children.Add(header);

            var content = new ContentView();
            Grid.SetRow(content, 1);
            content.SetBinding(ContentView.ContentProperty, new TemplateBinding("Content"));
            grid.Children.Add(content);

            view.Content = grid;
            return view;
        }
#pragma warning restore CS0618

        /// <summary>
        /// Width is bound to its own HeightRequest, so setting the height also sets the width and
        /// keeps the frame square; the starting height of 1 gives a 1 by 1 frame.
        /// </summary>
        private View CreateSquareFrame()
        {
            var frame = new Frame
            {
                Padding = new Thickness(3),
                CornerRadius = 3,
                HasShadow = false,
                HeightRequest = 1
            };
            frame.SetBinding(VisualElement.WidthRequestProperty, new Binding("HeightRequest", source: RelativeBindingSource.Self));
            return frame;
        }
    }
#endif

    public static class CancellationTokenSourceExtensions
    {
        /// <summary>
        /// Cancel can throw when the source is already disposed or a registered callback fails;
        /// this logs a warning instead, and a null source does nothing.
        /// </summary>
        public static void QuietCancel(this CancellationTokenSource? cancellationTokenSource, Logger logger)
        {
            try
            {
                cancellationTokenSource?.Cancel();
            }
            catch (Exception e)
            {
                logger.Warn(e, "failed to cancel CancellationTokenSource");
            }
        }
    }

    internal class CacheInvalidationException : MessageOnlyException
    {
        public CacheInvalidationException(string errorMessage) : base(errorMessage)
        {
        }
    }

    public class AppVersionOutdatedException : Exception
    {
        public string AppDownloadUrl { get; }

        /// <summary>
        /// The outer message is fixed; the user-facing text is carried by the inner cause.
        /// </summary>
        public AppVersionOutdatedException(Exception cause, string appDownloadUrl) : base("app outdated", cause)
        {
            AppDownloadUrl = appDownloadUrl;
        }
    }

    public class LoggerNotInitializedException : MessageOnlyException
    {
        public LoggerNotInitializedException(string errorMessage) : base(errorMessage)
        {
        }
    }

    public class NoActiveChallengeFoundException : MessageOnlyException
    {
        public NoActiveChallengeFoundException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
