/*
 * Holds string constants in nested static classes, one class per screen or view. Each class has an
 * Id equal to its own simple name, and some also have element ids built as that name, a hyphen,
 * then the element's member name. Because nameof yields only the innermost name, nesting under
 * TabbedPages or Profile adds nothing to the strings, so distinct values depend on distinct class
 * names. All values are const, so the compiler copies them into every assembly that reads them,
 * and changing one means rebuilding those assemblies too.
 */
namespace Welrito.Mobile.Common
{
    public static class AutomationIds
    {
        public static class GetPremiumPage
        {
            /// <summary>
            /// Id is the bare class name "GetPremiumPage" with no hyphen, so it cannot equal any
            /// element id in this file, since each of those carries a name followed by a hyphen.
            /// </summary>
            public const string Id = nameof(GetPremiumPage);
            /// <summary>
            /// Private prefix ending in a hyphen, so GoBack below becomes "GetPremiumPage-GoBack".
            /// </summary>
            const string BaseGetPremiumPage = nameof(GetPremiumPage) + "-";

            public const string GoBack = BaseGetPremiumPage + nameof(GoBack);
        }
        public static class InitialPage
        {
            public const string Id = nameof(InitialPage);
            const string BaseInitialPage = nameof(InitialPage) + "-";

            /// <summary>
            /// Resolves to "InitialPage-LoginButton", while the same member name on LoginPage gives
            /// "LoginPage-LoginButton", so the prefix is what keeps the two buttons apart.
            /// </summary>
            public const string LoginButton = BaseInitialPage + nameof(LoginButton);
        }
        public static class InstrumentSelectionPage
        {
            public const string Id = nameof(InstrumentSelectionPage);
            const string BaseInstrumentSelectionPage = nameof(InstrumentSelectionPage) + "-";
        }
        public static class LoginPage
        {
            public const string Id = nameof(LoginPage);
            const string BaseLoginPage = nameof(LoginPage) + "-";

            public const string LoginButton = BaseLoginPage + nameof(LoginButton);
        }
        public static class MainPage
        {
            public const string Id = nameof(MainPage);
            const string BaseMainPage = nameof(MainPage) + "-";
        }
        public static class PlayScreenPage
        {
            public const string Id = nameof(PlayScreenPage);
            const string BasePlayScreenPage = nameof(PlayScreenPage) + "-";
        }
        public static class ReferencePage
        {
            public const string Id = nameof(ReferencePage);
            const string BaseReferencePage = nameof(ReferencePage) + "-";
        }
        public static class ResultsPage
        {
            public const string Id = nameof(ResultsPage);
            const string BaseResultsPage = nameof(ResultsPage) + "-";
        }
        public static class TabbedPages
        {
            public static class HelperContentViews
            {
                public static class DefaultBackControl
                {
                    /// <summary>
                    /// The value is "DefaultBackControl", and the enclosing TabbedPages and
                    /// HelperContentViews classes do not appear in the string.
                    /// </summary>
                    public const string Id = nameof(DefaultBackControl);
                    const string BaseDefaultBackControl = nameof(DefaultBackControl) + "-";

                    /// <summary>
                    /// Resolves to "DefaultBackControl-GoBackStackLayout".
                    /// </summary>
                    public const string GoBackStackLayout = BaseDefaultBackControl + nameof(GoBackStackLayout);
                }
            }

            public static class Library
            {
                public static class RootLibrary
                {
                    public const string Id = nameof(RootLibrary);
                    const string BaseRootLibrary = nameof(RootLibrary) + "-";
                }
            }

            public static class NewsFeed
            {
                public static class NewsFeedEntryDetailPage
                {
                    /// <summary>
                    /// Only an Id is defined here, "NewsFeedEntryDetailPage". Adding element ids
                    /// needs a prefix constant declared first, as in the sibling classes.
                    /// </summary>
                    public const string Id = nameof(NewsFeedEntryDetailPage);
                }

                public static class RootNewsFeed
                {
                    public const string Id = nameof(RootNewsFeed);
                    const string BaseRootNewsFeed = nameof(RootNewsFeed) + "-";

                    /// <summary>
                    /// Resolves to "RootNewsFeed-NewsFeedEntriesList".
                    /// </summary>
                    public const string NewsFeedEntriesList = BaseRootNewsFeed + nameof(NewsFeedEntriesList);
                }
            }

            public static class Practice
            {
                public static class RootPractice
                {
                    public const string Id = nameof(RootPractice);
                    const string BaseRootPractice = nameof(RootPractice) + "-";
                }
            }

            public static class Profile
            {
                public static class AddFriendsPage
                {
                    public const string Id = nameof(AddFriendsPage);
                    const string BaseAddFriendsPage = nameof(AddFriendsPage) + "-";
                }

                public static class ChatPage
                {
                    public const string Id = nameof(ChatPage);
                    const string BaseChatPage = nameof(ChatPage) + "-";
                }

                public static class NotificationsPage
                {
                    public const string Id = nameof(NotificationsPage);
                    const string BaseNotificationsPage = nameof(NotificationsPage) + "-";
                }

                public static class RootProfile
                {
                    public const string Id = nameof(RootProfile);
                    const string BaseRootProfile = nameof(RootProfile) + "-";

                    /// <summary>
                    /// All six ids here share the "RootProfile-" prefix, for example
                    /// "RootProfile-GetPremiumButton". Renaming a member changes its value as well,
                    /// since nameof supplies the suffix, so any code that matches on the old string
                    /// must change with it.
                    /// </summary>
                    public const string InstrumentSelectionStackLayout = BaseRootProfile + nameof(InstrumentSelectionStackLayout);
                    public const string AddFriendsStackLayout = BaseRootProfile + nameof(AddFriendsStackLayout);
                    public const string ChatStackLayout = BaseRootProfile + nameof(ChatStackLayout);
                    public const string NotificationsStackLayout = BaseRootProfile + nameof(NotificationsStackLayout);
                    public const string SettingsStackLayout = BaseRootProfile + nameof(SettingsStackLayout);
                    public const string GetPremiumButton = BaseRootProfile + nameof(GetPremiumButton);
                }

                public static class SettingsPage
                {
                    public const string Id = nameof(SettingsPage);
                    const string BaseSettingsPage = nameof(SettingsPage) + "-";
                }
            }

            public static class RootTabPage
            {
                /// <summary>
                /// Id resolves to "RootTabPage".
                /// </summary>
                public const string Id = nameof(RootTabPage);
                const string BaseRootTabPage = nameof(RootTabPage) + "-";
                public static class Tabs
                {
                    /// <summary>
                    /// The prefix spells out the parent name instead of relying on nesting, which
                    /// gives "RootTabPage-Tabs-" and values such as
                    /// "RootTabPage-Tabs-StoreStackLayout". This is the only three-part form in the
                    /// set.
                    /// </summary>
                    const string BaseTabs = nameof(RootTabPage) + "-" + nameof(Tabs) + "-";

                    /// <summary>
                    /// One id per tab, from "RootTabPage-Tabs-NewsFeedStackLayout" through
                    /// "RootTabPage-Tabs-ProfileStackLayout".
                    /// </summary>
                    public const string NewsFeedStackLayout = BaseTabs + nameof(NewsFeedStackLayout);
                    public const string StoreStackLayout = BaseTabs + nameof(StoreStackLayout);
                    public const string PracticeStackLayout = BaseTabs + nameof(PracticeStackLayout);
                    public const string LibraryStackLayout = BaseTabs + nameof(LibraryStackLayout);
                    public const string ProfileStackLayout = BaseTabs + nameof(ProfileStackLayout);
                }
            }

            public static class Store
            {
                public static class RootStore
                {
                    public const string Id = nameof(RootStore);
                    const string BaseRootStore = nameof(RootStore) + "-";
                }
            }
        }
        public static class TempoSelectionPage
        {
            /// <summary>
            /// Id resolves to "TempoSelectionPage", following the same bare-name rule as the other
            /// top-level pages.
            /// </summary>
            public const string Id = nameof(TempoSelectionPage);
            const string BaseTempoSelectionPage = nameof(TempoSelectionPage) + "-";
        }
        public static class TrackDetailPage
        {
            /// <summary>
            /// Id resolves to "TrackDetailPage".
            /// </summary>
            public const string Id = nameof(TrackDetailPage);
            const string BaseTrackDetailPage = nameof(TrackDetailPage) + "-";
        }
        public static class TuneCalibrationPage
        {
            /// <summary>
            /// Id resolves to "TuneCalibrationPage".
            /// </summary>
            public const string Id = nameof(TuneCalibrationPage);
            const string BaseTuneCalibrationPage = nameof(TuneCalibrationPage) + "-";
        }

        /// <summary>
        /// Sits directly on AutomationIds and does not follow the name-plus-hyphen pattern. Its
        /// value is the literal "all valid", so a rename of the member leaves the value unchanged.
        /// </summary>
        public const string SANITY_CHECK = "all valid";
    }
}
