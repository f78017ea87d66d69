#pragma warning disable 1591

namespace Welrito.Mobile.Resources {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources_fr {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources_fr() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Welrito.Mobile.Resources.AppResources_fr", typeof(AppResources_fr).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivitiesSelectionChallengesTitle {
            get {
                return ResourceManager.GetString("ActivitiesSelectionChallengesTitle", resourceCulture);
            }
        }
        
        public static string ActivitiesSelectionExploreSongsTitle {
            get {
                return ResourceManager.GetString("ActivitiesSelectionExploreSongsTitle", resourceCulture);
            }
        }
        
        public static string AddFriendsPageConnectWithFacebookButtonTitle {
            get {
                return ResourceManager.GetString("AddFriendsPageConnectWithFacebookButtonTitle", resourceCulture);
            }
        }
        
        public static string AddFriendsPageConnectWithFacebookDescription {
            get {
                return ResourceManager.GetString("AddFriendsPageConnectWithFacebookDescription", resourceCulture);
            }
        }
        
        public static string AddFriendsPageConnectWithFacebookTitle {
            get {
                return ResourceManager.GetString("AddFriendsPageConnectWithFacebookTitle", resourceCulture);
            }
        }
        
        public static string AppleLoginPageNewsletterDescription {
            get {
                return ResourceManager.GetString("AppleLoginPageNewsletterDescription", resourceCulture);
            }
        }
        
        public static string AppleLoginPageNewsletterTitle {
            get {
                return ResourceManager.GetString("AppleLoginPageNewsletterTitle", resourceCulture);
            }
        }
        
        public static string AppleLoginPageNextWithNewsletter {
            get {
                return ResourceManager.GetString("AppleLoginPageNextWithNewsletter", resourceCulture);
            }
        }
        
        public static string AppleLoginViewModelFinishAppleLoginFailedErrorMessage {
            get {
                return ResourceManager.GetString("AppleLoginViewModelFinishAppleLoginFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string ApplicationAnUnexpectedErrorOccuredMessage {
            get {
                return ResourceManager.GetString("ApplicationAnUnexpectedErrorOccuredMessage", resourceCulture);
            }
        }
        
        public static string ApplicationDialogCancelMessage {
            get {
                return ResourceManager.GetString("ApplicationDialogCancelMessage", resourceCulture);
            }
        }
        
        public static string ApplicationDialogConfirmMessage {
            get {
                return ResourceManager.GetString("ApplicationDialogConfirmMessage", resourceCulture);
            }
        }
        
        public static string ApplicationDialogReloadMessage {
            get {
                return ResourceManager.GetString("ApplicationDialogReloadMessage", resourceCulture);
            }
        }
        
        public static string ApplicationNoInternetConnectionCancleButtonTitle {
            get {
                return ResourceManager.GetString("ApplicationNoInternetConnectionCancleButtonTitle", resourceCulture);
            }
        }
        
        public static string ApplicationNoInternetConnectionMessage {
            get {
                return ResourceManager.GetString("ApplicationNoInternetConnectionMessage", resourceCulture);
            }
        }
        
        public static string ApplicationNoInternetConnectionRetryButtonTitle {
            get {
                return ResourceManager.GetString("ApplicationNoInternetConnectionRetryButtonTitle", resourceCulture);
            }
        }
        
        public static string ApplicationNoInternetConnectionTitle {
            get {
                return ResourceManager.GetString("ApplicationNoInternetConnectionTitle", resourceCulture);
            }
        }
        
        public static string ApplicationPopupReportProblem {
            get {
                return ResourceManager.GetString("ApplicationPopupReportProblem", resourceCulture);
            }
        }
        
        public static string AskTeacherEmailContinueButton {
            get {
                return ResourceManager.GetString("AskTeacherEmailContinueButton", resourceCulture);
            }
        }
        
        public static string AskTeacherEmailHeadline {
            get {
                return ResourceManager.GetString("AskTeacherEmailHeadline", resourceCulture);
            }
        }
        
        public static string AskTeacherHeadline {
            get {
                return ResourceManager.GetString("AskTeacherHeadline", resourceCulture);
            }
        }
        
        public static string AskTeacherMessageContinueButton {
            get {
                return ResourceManager.GetString("AskTeacherMessageContinueButton", resourceCulture);
            }
        }
        
        public static string AskTeacherMessageHeadline {
            get {
                return ResourceManager.GetString("AskTeacherMessageHeadline", resourceCulture);
            }
        }
        
        public static string AskTeacherMessagePlaceholder {
            get {
                return ResourceManager.GetString("AskTeacherMessagePlaceholder", resourceCulture);
            }
        }
        
        public static string AskTeacherMessageSentToast {
            get {
                return ResourceManager.GetString("AskTeacherMessageSentToast", resourceCulture);
            }
        }
        
        public static string CampaignPathPageTitle {
            get {
                return ResourceManager.GetString("CampaignPathPageTitle", resourceCulture);
            }
        }
        
        public static string CampaignPathPlayButton {
            get {
                return ResourceManager.GetString("CampaignPathPlayButton", resourceCulture);
            }
        }
        
        public static string CanvasScoreSheetActivatingFailed {
            get {
                return ResourceManager.GetString("CanvasScoreSheetActivatingFailed", resourceCulture);
            }
        }
        
        public static string CanvasScoreSheetCalculateFeedbackFailed {
            get {
                return ResourceManager.GetString("CanvasScoreSheetCalculateFeedbackFailed", resourceCulture);
            }
        }
        
        public static string CanvasScoreSheetStartPlayingFailed {
            get {
                return ResourceManager.GetString("CanvasScoreSheetStartPlayingFailed", resourceCulture);
            }
        }
        
        public static string CanvasScoreSheetStopPlayingFailed {
            get {
                return ResourceManager.GetString("CanvasScoreSheetStopPlayingFailed", resourceCulture);
            }
        }
        
        public static string ChallengeErrorDialogMessage {
            get {
                return ResourceManager.GetString("ChallengeErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string ChallengeErrorDialogTitel {
            get {
                return ResourceManager.GetString("ChallengeErrorDialogTitel", resourceCulture);
            }
        }
        
        public static string ChallengeExpiredErrorDialogMessage {
            get {
                return ResourceManager.GetString("ChallengeExpiredErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string ChallengeExpiredErrorDialogTitel {
            get {
                return ResourceManager.GetString("ChallengeExpiredErrorDialogTitel", resourceCulture);
            }
        }
        
        public static string ChallengeExpiredText {
            get {
                return ResourceManager.GetString("ChallengeExpiredText", resourceCulture);
            }
        }
        
        public static string ChallengeFriendsHintDescription {
            get {
                return ResourceManager.GetString("ChallengeFriendsHintDescription", resourceCulture);
            }
        }
        
        public static string ChallengeFriendsHintHeadline {
            get {
                return ResourceManager.GetString("ChallengeFriendsHintHeadline", resourceCulture);
            }
        }
        
        public static string ChallengeFriendsInviteButton {
            get {
                return ResourceManager.GetString("ChallengeFriendsInviteButton", resourceCulture);
            }
        }
        
        public static string ChallengeHistoryPageTitle {
            get {
                return ResourceManager.GetString("ChallengeHistoryPageTitle", resourceCulture);
            }
        }
        
        public static string ChallengePageInviteFriendsShareMessage {
            get {
                return ResourceManager.GetString("ChallengePageInviteFriendsShareMessage", resourceCulture);
            }
        }
        
        public static string ChallengePageInviteFriendsShareTitle {
            get {
                return ResourceManager.GetString("ChallengePageInviteFriendsShareTitle", resourceCulture);
            }
        }
        
        public static string ChallengePlayAllSongsHint {
            get {
                return ResourceManager.GetString("ChallengePlayAllSongsHint", resourceCulture);
            }
        }
        
        public static string ChallengePointsLabel {
            get {
                return ResourceManager.GetString("ChallengePointsLabel", resourceCulture);
            }
        }
        
        public static string ChallengeRankLabel {
            get {
                return ResourceManager.GetString("ChallengeRankLabel", resourceCulture);
            }
        }
        
        public static string ChallengesDaysLeftText {
            get {
                return ResourceManager.GetString("ChallengesDaysLeftText", resourceCulture);
            }
        }
        
        public static string ChallengesHintConfirmButton {
            get {
                return ResourceManager.GetString("ChallengesHintConfirmButton", resourceCulture);
            }
        }
        
        public static string ChallengesHintDescription {
            get {
                return ResourceManager.GetString("ChallengesHintDescription", resourceCulture);
            }
        }
        
        public static string ChallengesHintHeadline {
            get {
                return ResourceManager.GetString("ChallengesHintHeadline", resourceCulture);
            }
        }
        
        public static string ChallengesLessThenADayLeftText {
            get {
                return ResourceManager.GetString("ChallengesLessThenADayLeftText", resourceCulture);
            }
        }
        
        public static string ChallengeSongsHeadline {
            get {
                return ResourceManager.GetString("ChallengeSongsHeadline", resourceCulture);
            }
        }
        
        public static string ChallengeViewPastChallengesLabel {
            get {
                return ResourceManager.GetString("ChallengeViewPastChallengesLabel", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoTop1 {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoTop1", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoTop10 {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoTop10", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoTop2 {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoTop2", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoTop3 {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoTop3", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoWeekAgo {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoWeekAgo", resourceCulture);
            }
        }
        
        public static string ChallengeWithRankInfoWeeksAgo {
            get {
                return ResourceManager.GetString("ChallengeWithRankInfoWeeksAgo", resourceCulture);
            }
        }
        
        public static string ClarinetDisplayName {
            get {
                return ResourceManager.GetString("ClarinetDisplayName", resourceCulture);
            }
        }
        
        public static string ContactFormPageBottomDescription {
            get {
                return ResourceManager.GetString("ContactFormPageBottomDescription", resourceCulture);
            }
        }
        
        public static string ContactFormPageButton {
            get {
                return ResourceManager.GetString("ContactFormPageButton", resourceCulture);
            }
        }
        
        public static string ContactFormPageCountry {
            get {
                return ResourceManager.GetString("ContactFormPageCountry", resourceCulture);
            }
        }
        
        public static string ContactFormPageEmailAddress {
            get {
                return ResourceManager.GetString("ContactFormPageEmailAddress", resourceCulture);
            }
        }
        
        public static string ContactFormPageName {
            get {
                return ResourceManager.GetString("ContactFormPageName", resourceCulture);
            }
        }
        
        public static string ContactFormPageOption1 {
            get {
                return ResourceManager.GetString("ContactFormPageOption1", resourceCulture);
            }
        }
        
        public static string ContactFormPageOption2 {
            get {
                return ResourceManager.GetString("ContactFormPageOption2", resourceCulture);
            }
        }
        
        public static string ContactFormPageOption3 {
            get {
                return ResourceManager.GetString("ContactFormPageOption3", resourceCulture);
            }
        }
        
        public static string ContactFormPageOptionTitle {
            get {
                return ResourceManager.GetString("ContactFormPageOptionTitle", resourceCulture);
            }
        }
        
        public static string ContactFormPagePhoneNumber {
            get {
                return ResourceManager.GetString("ContactFormPagePhoneNumber", resourceCulture);
            }
        }
        
        public static string ContactFormPageSubtitle {
            get {
                return ResourceManager.GetString("ContactFormPageSubtitle", resourceCulture);
            }
        }
        
        public static string ContactFormPageTitle {
            get {
                return ResourceManager.GetString("ContactFormPageTitle", resourceCulture);
            }
        }
        
        public static string ContactFormSuccessButton {
            get {
                return ResourceManager.GetString("ContactFormSuccessButton", resourceCulture);
            }
        }
        
        public static string ContactFormSuccessDescription {
            get {
                return ResourceManager.GetString("ContactFormSuccessDescription", resourceCulture);
            }
        }
        
        public static string ContactFormSuccessTitle {
            get {
                return ResourceManager.GetString("ContactFormSuccessTitle", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleClarinet {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleClarinet", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleFlute {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleFlute", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleRecorder {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleRecorder", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleSaxophone {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleSaxophone", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleTrumpet {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleTrumpet", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleViolin {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleViolin", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonTitle {
            get {
                return ResourceManager.GetString("ContactTeacherButtonTitle", resourceCulture);
            }
        }
        
        public static string ContactTeacherMessageSubject {
            get {
                return ResourceManager.GetString("ContactTeacherMessageSubject", resourceCulture);
            }
        }
        
        public static string ContactTeacherProblemAny {
            get {
                return ResourceManager.GetString("ContactTeacherProblemAny", resourceCulture);
            }
        }
        
        public static string ContactTeacherProblemNeedInstrument {
            get {
                return ResourceManager.GetString("ContactTeacherProblemNeedInstrument", resourceCulture);
            }
        }
        
        public static string ContactTeacherProblemWithApp {
            get {
                return ResourceManager.GetString("ContactTeacherProblemWithApp", resourceCulture);
            }
        }
        
        public static string ContactTeacherProblemWithInstrument {
            get {
                return ResourceManager.GetString("ContactTeacherProblemWithInstrument", resourceCulture);
            }
        }
        
        public static string CountryRequiredErrorMessage {
            get {
                return ResourceManager.GetString("CountryRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerClarinetCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerClarinetCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerClarinetCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerClarinetCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerClarinetCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerClarinetCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerClarinetCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerClarinetCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerFluteCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerFluteCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerFluteCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerFluteCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerFluteCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerFluteCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerFluteCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerFluteCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerRecorderCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerRecorderCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerRecorderCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerRecorderCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerRecorderCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerRecorderCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerRecorderCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerRecorderCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTheoryDescription {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTheoryDescription", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTheoryHeadline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTheoryHeadline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse3Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse3Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse3Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse3Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse4Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse4Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTrumpetCourse4Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTrumpetCourse4Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse1Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse2Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse2Description", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse2Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse2Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionPageLegacyContinueBtn {
            get {
                return ResourceManager.GetString("CourseSelectionPageLegacyContinueBtn", resourceCulture);
            }
        }
        
        public static string CourseSelectionPageLegacyDescription {
            get {
                return ResourceManager.GetString("CourseSelectionPageLegacyDescription", resourceCulture);
            }
        }
        
        public static string CourseSelectionPageLegacyMoreInfo {
            get {
                return ResourceManager.GetString("CourseSelectionPageLegacyMoreInfo", resourceCulture);
            }
        }
        
        public static string CourseSelectionPageLevelLabel {
            get {
                return ResourceManager.GetString("CourseSelectionPageLevelLabel", resourceCulture);
            }
        }
        
        public static string CourseSelectionPageTitle {
            get {
                return ResourceManager.GetString("CourseSelectionPageTitle", resourceCulture);
            }
        }
        
        public static string CustomNotificationDialogMessage {
            get {
                return ResourceManager.GetString("CustomNotificationDialogMessage", resourceCulture);
            }
        }
        
        public static string CustomNotificationDialogNo {
            get {
                return ResourceManager.GetString("CustomNotificationDialogNo", resourceCulture);
            }
        }
        
        public static string CustomNotificationDialogTitle {
            get {
                return ResourceManager.GetString("CustomNotificationDialogTitle", resourceCulture);
            }
        }
        
        public static string CustomNotificationDialogYes {
            get {
                return ResourceManager.GetString("CustomNotificationDialogYes", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageCancelButton {
            get {
                return ResourceManager.GetString("DelayCalibrationPageCancelButton", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageHeading {
            get {
                return ResourceManager.GetString("DelayCalibrationPageHeading", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageHintLabel1 {
            get {
                return ResourceManager.GetString("DelayCalibrationPageHintLabel1", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageHintLabel2 {
            get {
                return ResourceManager.GetString("DelayCalibrationPageHintLabel2", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageHintLabel3 {
            get {
                return ResourceManager.GetString("DelayCalibrationPageHintLabel3", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageInfoLabel {
            get {
                return ResourceManager.GetString("DelayCalibrationPageInfoLabel", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageResultFailedHeading {
            get {
                return ResourceManager.GetString("DelayCalibrationPageResultFailedHeading", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageResultFailedInfoLabel {
            get {
                return ResourceManager.GetString("DelayCalibrationPageResultFailedInfoLabel", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageResultFailedRetryButton {
            get {
                return ResourceManager.GetString("DelayCalibrationPageResultFailedRetryButton", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageResultSuccessContinueButton {
            get {
                return ResourceManager.GetString("DelayCalibrationPageResultSuccessContinueButton", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageResultSuccessHeading {
            get {
                return ResourceManager.GetString("DelayCalibrationPageResultSuccessHeading", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageRunningHeading {
            get {
                return ResourceManager.GetString("DelayCalibrationPageRunningHeading", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageRunningTonesRecognized {
            get {
                return ResourceManager.GetString("DelayCalibrationPageRunningTonesRecognized", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageRunningVolumeHintLabel {
            get {
                return ResourceManager.GetString("DelayCalibrationPageRunningVolumeHintLabel", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageSkipButton {
            get {
                return ResourceManager.GetString("DelayCalibrationPageSkipButton", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageSkipInfoLabel {
            get {
                return ResourceManager.GetString("DelayCalibrationPageSkipInfoLabel", resourceCulture);
            }
        }
        
        public static string DelayCalibrationPageStartButton {
            get {
                return ResourceManager.GetString("DelayCalibrationPageStartButton", resourceCulture);
            }
        }
        
        public static string EmailNotValidErrorMessage {
            get {
                return ResourceManager.GetString("EmailNotValidErrorMessage", resourceCulture);
            }
        }
        
        public static string EmailRequiredErrorMessage {
            get {
                return ResourceManager.GetString("EmailRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrorViewButton {
            get {
                return ResourceManager.GetString("ErrorViewButton", resourceCulture);
            }
        }
        
        public static string ErrorViewDescriptionText {
            get {
                return ResourceManager.GetString("ErrorViewDescriptionText", resourceCulture);
            }
        }
        
        public static string ErrorViewHeadingText {
            get {
                return ResourceManager.GetString("ErrorViewHeadingText", resourceCulture);
            }
        }
        
        public static string EuphoniumDisplayName {
            get {
                return ResourceManager.GetString("EuphoniumDisplayName", resourceCulture);
            }
        }
        
        public static string ExplanationDetailPageNextButton {
            get {
                return ResourceManager.GetString("ExplanationDetailPageNextButton", resourceCulture);
            }
        }
        
        public static string ExplanationVideoPageSkipButton {
            get {
                return ResourceManager.GetString("ExplanationVideoPageSkipButton", resourceCulture);
            }
        }
        
        public static string FacebookLoginPageEmailTitle {
            get {
                return ResourceManager.GetString("FacebookLoginPageEmailTitle", resourceCulture);
            }
        }
        
        public static string FacebookLoginPageNewsletterDescription {
            get {
                return ResourceManager.GetString("FacebookLoginPageNewsletterDescription", resourceCulture);
            }
        }
        
        public static string FacebookLoginPageNewsletterTitle {
            get {
                return ResourceManager.GetString("FacebookLoginPageNewsletterTitle", resourceCulture);
            }
        }
        
        public static string FacebookLoginPageNextButton {
            get {
                return ResourceManager.GetString("FacebookLoginPageNextButton", resourceCulture);
            }
        }
        
        public static string FacebookLoginPageNextWithNewsletter {
            get {
                return ResourceManager.GetString("FacebookLoginPageNextWithNewsletter", resourceCulture);
            }
        }
        
        public static string FacebookLoginViewModelFinishFacebookLoginFailedErrorMessage {
            get {
                return ResourceManager.GetString("FacebookLoginViewModelFinishFacebookLoginFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string FeedbackLegendPitch {
            get {
                return ResourceManager.GetString("FeedbackLegendPitch", resourceCulture);
            }
        }
        
        public static string FeedbackLegendTiming {
            get {
                return ResourceManager.GetString("FeedbackLegendTiming", resourceCulture);
            }
        }
        
        public static string FluteDisplayName {
            get {
                return ResourceManager.GetString("FluteDisplayName", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionBtnText {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionBtnText", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry1Desc {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry1Desc", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry1Headline {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry1Headline", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry2Desc {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry2Desc", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry2Headline {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry2Headline", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry3Desc {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry3Desc", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionEntry3Headline {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionEntry3Headline", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionHeadline {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionHeadline", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionPriceText {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionPriceText", resourceCulture);
            }
        }
        
        public static string FriendsPageEmptyFollowerText {
            get {
                return ResourceManager.GetString("FriendsPageEmptyFollowerText", resourceCulture);
            }
        }
        
        public static string FriendsPageEmptyFollowingText {
            get {
                return ResourceManager.GetString("FriendsPageEmptyFollowingText", resourceCulture);
            }
        }
        
        public static string FriendsPageEmptyRecommendationsText {
            get {
                return ResourceManager.GetString("FriendsPageEmptyRecommendationsText", resourceCulture);
            }
        }
        
        public static string FriendsPageExploreTitle {
            get {
                return ResourceManager.GetString("FriendsPageExploreTitle", resourceCulture);
            }
        }
        
        public static string FriendsPageFollowerTitle {
            get {
                return ResourceManager.GetString("FriendsPageFollowerTitle", resourceCulture);
            }
        }
        
        public static string FriendsPageFollowingTitle {
            get {
                return ResourceManager.GetString("FriendsPageFollowingTitle", resourceCulture);
            }
        }
        
        public static string FriendsPageFollowText {
            get {
                return ResourceManager.GetString("FriendsPageFollowText", resourceCulture);
            }
        }
        
        public static string FriendsPageSuggestionTitle {
            get {
                return ResourceManager.GetString("FriendsPageSuggestionTitle", resourceCulture);
            }
        }
        
        public static string FriendsPageTitle {
            get {
                return ResourceManager.GetString("FriendsPageTitle", resourceCulture);
            }
        }
        
        public static string FriendsPageUnfollowText {
            get {
                return ResourceManager.GetString("FriendsPageUnfollowText", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityHaveInstrument {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityHaveInstrument", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityDontHaveInstrument {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityDontHaveInstrument", resourceCulture);
            }
        }
        
        public static string HornDisplayName {
            get {
                return ResourceManager.GetString("HornDisplayName", resourceCulture);
            }
        }
        
        public static string InitialPageAlreadyMemberLogin {
            get {
                return ResourceManager.GetString("InitialPageAlreadyMemberLogin", resourceCulture);
            }
        }
        
        public static string InitialPageClarinetTitle {
            get {
                return ResourceManager.GetString("InitialPageClarinetTitle", resourceCulture);
            }
        }
        
        public static string InitialPageContinueButton {
            get {
                return ResourceManager.GetString("InitialPageContinueButton", resourceCulture);
            }
        }
        
        public static string InitialPageDefaultDescription {
            get {
                return ResourceManager.GetString("InitialPageDefaultDescription", resourceCulture);
            }
        }
        
        public static string InitialPageEuphoniumTitle {
            get {
                return ResourceManager.GetString("InitialPageEuphoniumTitle", resourceCulture);
            }
        }
        
        public static string InitialPageFluteTitle {
            get {
                return ResourceManager.GetString("InitialPageFluteTitle", resourceCulture);
            }
        }
        
        public static string InitialPageHornTitle {
            get {
                return ResourceManager.GetString("InitialPageHornTitle", resourceCulture);
            }
        }
        
        public static string InitialPageRecorderTitle {
            get {
                return ResourceManager.GetString("InitialPageRecorderTitle", resourceCulture);
            }
        }
        
        public static string InitialPageSaxophoneTitle {
            get {
                return ResourceManager.GetString("InitialPageSaxophoneTitle", resourceCulture);
            }
        }
        
        public static string InitialPageTromboneTitle {
            get {
                return ResourceManager.GetString("InitialPageTromboneTitle", resourceCulture);
            }
        }
        
        public static string InitialPageTrumpetTitle {
            get {
                return ResourceManager.GetString("InitialPageTrumpetTitle", resourceCulture);
            }
        }
        
        public static string initialPageTubaTitle {
            get {
                return ResourceManager.GetString("initialPageTubaTitle", resourceCulture);
            }
        }
        
        public static string InitialPageViolinTitle {
            get {
                return ResourceManager.GetString("InitialPageViolinTitle", resourceCulture);
            }
        }
        
        public static string InitialPageWindTitle {
            get {
                return ResourceManager.GetString("InitialPageWindTitle", resourceCulture);
            }
        }
        
        public static string InitialViewModelAppleLoginFailedErrorMessage {
            get {
                return ResourceManager.GetString("InitialViewModelAppleLoginFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string InitialViewModelFacebookLoginFailedErrorMessage {
            get {
                return ResourceManager.GetString("InitialViewModelFacebookLoginFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewMandatoryVersionAvailableMessage {
            get {
                return ResourceManager.GetString("InitialViewModelNewMandatoryVersionAvailableMessage", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewMandatoryVersionAvailableTitle {
            get {
                return ResourceManager.GetString("InitialViewModelNewMandatoryVersionAvailableTitle", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewMandatoryVersionAvailableUpdateButtonTitle {
            get {
                return ResourceManager.GetString("InitialViewModelNewMandatoryVersionAvailableUpdateButtonTitle", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewVersionAvailableCancleButtonTitle {
            get {
                return ResourceManager.GetString("InitialViewModelNewVersionAvailableCancleButtonTitle", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewVersionAvailableMessage {
            get {
                return ResourceManager.GetString("InitialViewModelNewVersionAvailableMessage", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewVersionAvailableTitle {
            get {
                return ResourceManager.GetString("InitialViewModelNewVersionAvailableTitle", resourceCulture);
            }
        }
        
        public static string InitialViewModelNewVersionAvailableUpdateButtonTitle {
            get {
                return ResourceManager.GetString("InitialViewModelNewVersionAvailableUpdateButtonTitle", resourceCulture);
            }
        }
        
        public static string LeaderboardPageTitle {
            get {
                return ResourceManager.GetString("LeaderboardPageTitle", resourceCulture);
            }
        }
        
        public static string LeaderboardPointsText {
            get {
                return ResourceManager.GetString("LeaderboardPointsText", resourceCulture);
            }
        }
        
        public static string LearnPathExerciseName {
            get {
                return ResourceManager.GetString("LearnPathExerciseName", resourceCulture);
            }
        }
        
        public static string LearnPathExplanationName {
            get {
                return ResourceManager.GetString("LearnPathExplanationName", resourceCulture);
            }
        }
        
        public static string LearnPathLegacyCourseTitle {
            get {
                return ResourceManager.GetString("LearnPathLegacyCourseTitle", resourceCulture);
            }
        }
        
        public static string LearnPathNotePickerName {
            get {
                return ResourceManager.GetString("LearnPathNotePickerName", resourceCulture);
            }
        }
        
        public static string LearnPathRhythmGameName {
            get {
                return ResourceManager.GetString("LearnPathRhythmGameName", resourceCulture);
            }
        }
        
        public static string LearnPathVideoName {
            get {
                return ResourceManager.GetString("LearnPathVideoName", resourceCulture);
            }
        }
        
        public static string LessonCampaignPathTitle {
            get {
                return ResourceManager.GetString("LessonCampaignPathTitle", resourceCulture);
            }
        }
        
        public static string LessonDetailOnlineTutorButton {
            get {
                return ResourceManager.GetString("LessonDetailOnlineTutorButton", resourceCulture);
            }
        }
        
        public static string LessonDetailOnlineTutorInfo {
            get {
                return ResourceManager.GetString("LessonDetailOnlineTutorInfo", resourceCulture);
            }
        }
        
        public static string MailSenderContactDialogButton {
            get {
                return ResourceManager.GetString("MailSenderContactDialogButton", resourceCulture);
            }
        }
        
        public static string MailSenderContactDialogMessage {
            get {
                return ResourceManager.GetString("MailSenderContactDialogMessage", resourceCulture);
            }
        }
        
        public static string MailSenderContactDialogTitle {
            get {
                return ResourceManager.GetString("MailSenderContactDialogTitle", resourceCulture);
            }
        }
        
        public static string MainPageAddedSongsAsFavoritesMessage {
            get {
                return ResourceManager.GetString("MainPageAddedSongsAsFavoritesMessage", resourceCulture);
            }
        }
        
        public static string MainPageBackgroundMusicOffHint {
            get {
                return ResourceManager.GetString("MainPageBackgroundMusicOffHint", resourceCulture);
            }
        }
        
        public static string MainPageHeadphonesHint {
            get {
                return ResourceManager.GetString("MainPageHeadphonesHint", resourceCulture);
            }
        }
        
        public static string MainPageMaxZoomToastMessage {
            get {
                return ResourceManager.GetString("MainPageMaxZoomToastMessage", resourceCulture);
            }
        }
        
        public static string MainPageMinZoomToastMessage {
            get {
                return ResourceManager.GetString("MainPageMinZoomToastMessage", resourceCulture);
            }
        }
        
        public static string MainPageOpenSettingsButton {
            get {
                return ResourceManager.GetString("MainPageOpenSettingsButton", resourceCulture);
            }
        }
        
        public static string MainPagePopupAddToFavorites {
            get {
                return ResourceManager.GetString("MainPagePopupAddToFavorites", resourceCulture);
            }
        }
        
        public static string MainPagePopupAdjustVolume {
            get {
                return ResourceManager.GetString("MainPagePopupAdjustVolume", resourceCulture);
            }
        }
        
        public static string MainPagePopupHowToPlay {
            get {
                return ResourceManager.GetString("MainPagePopupHowToPlay", resourceCulture);
            }
        }
        
        public static string MainPagePopupRemoveToFavorites {
            get {
                return ResourceManager.GetString("MainPagePopupRemoveToFavorites", resourceCulture);
            }
        }
        
        public static string MainPagePopupSettings {
            get {
                return ResourceManager.GetString("MainPagePopupSettings", resourceCulture);
            }
        }
        
        public static string MainPagePopupTuneInstrument {
            get {
                return ResourceManager.GetString("MainPagePopupTuneInstrument", resourceCulture);
            }
        }
        
        public static string MainPageRemovedSongsAsFavoritesMessage {
            get {
                return ResourceManager.GetString("MainPageRemovedSongsAsFavoritesMessage", resourceCulture);
            }
        }
        
        public static string MainPageRhythmGameTapArea {
            get {
                return ResourceManager.GetString("MainPageRhythmGameTapArea", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageCalibrationDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPageCalibrationDescription", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageCalibrationHeadline {
            get {
                return ResourceManager.GetString("MainPageSettingsPageCalibrationHeadline", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageExpertModeDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPageExpertModeDescription", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageExpertModeHeadline {
            get {
                return ResourceManager.GetString("MainPageSettingsPageExpertModeHeadline", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPagePositionBallDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPagePositionBallDescription", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPagePositionBallHeadline {
            get {
                return ResourceManager.GetString("MainPageSettingsPagePositionBallHeadline", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPagePositionLineDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPagePositionLineDescription", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPagePositionLineHeadline {
            get {
                return ResourceManager.GetString("MainPageSettingsPagePositionLineHeadline", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageTempoDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPageTempoDescription", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageTitle {
            get {
                return ResourceManager.GetString("MainPageSettingsPageTitle", resourceCulture);
            }
        }
        
        public static string MainPageSettingsPageTuningDescription {
            get {
                return ResourceManager.GetString("MainPageSettingsPageTuningDescription", resourceCulture);
            }
        }
        
        public static string MainPageStartButton {
            get {
                return ResourceManager.GetString("MainPageStartButton", resourceCulture);
            }
        }
        
        public static string MainPageStartNotePickerButton {
            get {
                return ResourceManager.GetString("MainPageStartNotePickerButton", resourceCulture);
            }
        }
        
        public static string MainPageStartRhythmGameButton {
            get {
                return ResourceManager.GetString("MainPageStartRhythmGameButton", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionAndroidDeniedToast {
            get {
                return ResourceManager.GetString("MicrophonePermissionAndroidDeniedToast", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionManagerDeniedCancelButton {
            get {
                return ResourceManager.GetString("MicrophonePermissionManagerDeniedCancelButton", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionManagerDeniedDescription {
            get {
                return ResourceManager.GetString("MicrophonePermissionManagerDeniedDescription", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionManagerDeniedHeadline {
            get {
                return ResourceManager.GetString("MicrophonePermissionManagerDeniedHeadline", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionManagerDeniedOpenSettingsButton {
            get {
                return ResourceManager.GetString("MicrophonePermissionManagerDeniedOpenSettingsButton", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionPupUpPageDescription {
            get {
                return ResourceManager.GetString("MicrophonePermissionPupUpPageDescription", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionPupUpPageOkBtn {
            get {
                return ResourceManager.GetString("MicrophonePermissionPupUpPageOkBtn", resourceCulture);
            }
        }
        
        public static string MicrophonePermissionPupUpPageTitle {
            get {
                return ResourceManager.GetString("MicrophonePermissionPupUpPageTitle", resourceCulture);
            }
        }
        
        public static string MicrophoneStartupExceptionErrorMessage {
            get {
                return ResourceManager.GetString("MicrophoneStartupExceptionErrorMessage", resourceCulture);
            }
        }
        
        public static string NameRequiredErrorMessage {
            get {
                return ResourceManager.GetString("NameRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string NextButton {
            get {
                return ResourceManager.GetString("NextButton", resourceCulture);
            }
        }
        
        public static string NicknameDialogMaximumChars {
            get {
                return ResourceManager.GetString("NicknameDialogMaximumChars", resourceCulture);
            }
        }
        
        public static string NicknameDialogMinimumChars {
            get {
                return ResourceManager.GetString("NicknameDialogMinimumChars", resourceCulture);
            }
        }
        
        public static string NicknameDialogNicknameInUse {
            get {
                return ResourceManager.GetString("NicknameDialogNicknameInUse", resourceCulture);
            }
        }
        
        public static string NicknameDialogUpdateFailed {
            get {
                return ResourceManager.GetString("NicknameDialogUpdateFailed", resourceCulture);
            }
        }
        
        public static string NotePickerNoteHintTemplate {
            get {
                return ResourceManager.GetString("NotePickerNoteHintTemplate", resourceCulture);
            }
        }
        
        public static string NotePickerTooHighLabel {
            get {
                return ResourceManager.GetString("NotePickerTooHighLabel", resourceCulture);
            }
        }
        
        public static string NotePickerTooLowLabel {
            get {
                return ResourceManager.GetString("NotePickerTooLowLabel", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoButton {
            get {
                return ResourceManager.GetString("OnlineTutorInfoButton", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoDescription1 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoDescription1", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoDescription2 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoDescription2", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoDescription3 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoDescription3", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoDiscount {
            get {
                return ResourceManager.GetString("OnlineTutorInfoDiscount", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoHeader {
            get {
                return ResourceManager.GetString("OnlineTutorInfoHeader", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoSubtitle1 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoSubtitle1", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoSubtitle2 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoSubtitle2", resourceCulture);
            }
        }
        
        public static string OnlineTutorInfoSubtitle3 {
            get {
                return ResourceManager.GetString("OnlineTutorInfoSubtitle3", resourceCulture);
            }
        }
        
        public static string PhoneNumberRequiredErrorMessage {
            get {
                return ResourceManager.GetString("PhoneNumberRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string PhotosmanagerPermissionDeniedCancelButton {
            get {
                return ResourceManager.GetString("PhotosmanagerPermissionDeniedCancelButton", resourceCulture);
            }
        }
        
        public static string PhotosmanagerPermissionDeniedDescription {
            get {
                return ResourceManager.GetString("PhotosmanagerPermissionDeniedDescription", resourceCulture);
            }
        }
        
        public static string PhotosmanagerPermissionDeniedHeadline {
            get {
                return ResourceManager.GetString("PhotosmanagerPermissionDeniedHeadline", resourceCulture);
            }
        }
        
        public static string PhotosmanagerPermissionDeniedOpenSettingsButton {
            get {
                return ResourceManager.GetString("PhotosmanagerPermissionDeniedOpenSettingsButton", resourceCulture);
            }
        }
        
        public static string PhotosPermissionAndroidDeniedToast {
            get {
                return ResourceManager.GetString("PhotosPermissionAndroidDeniedToast", resourceCulture);
            }
        }
        
        public static string PreloadPageText {
            get {
                return ResourceManager.GetString("PreloadPageText", resourceCulture);
            }
        }
        
        public static string PreLoginPageLoginWithAppleButton {
            get {
                return ResourceManager.GetString("PreLoginPageLoginWithAppleButton", resourceCulture);
            }
        }
        
        public static string PreLoginPageLoginWithFacebookButton {
            get {
                return ResourceManager.GetString("PreLoginPageLoginWithFacebookButton", resourceCulture);
            }
        }
        
        public static string PrismViewModelBaseErrorCancelButtonTitle {
            get {
                return ResourceManager.GetString("PrismViewModelBaseErrorCancelButtonTitle", resourceCulture);
            }
        }
        
        public static string PrismViewModelBaseErrorOkButtonTitle {
            get {
                return ResourceManager.GetString("PrismViewModelBaseErrorOkButtonTitle", resourceCulture);
            }
        }
        
        public static string PrismViewModelBaseErrorTitle {
            get {
                return ResourceManager.GetString("PrismViewModelBaseErrorTitle", resourceCulture);
            }
        }
        
        public static string PrivacyPolicyLabel {
            get {
                return ResourceManager.GetString("PrivacyPolicyLabel", resourceCulture);
            }
        }
        
        public static string PrivacyPolicyUri {
            get {
                return ResourceManager.GetString("PrivacyPolicyUri", resourceCulture);
            }
        }
        
        public static string ProfilePageDailyGoalTitle {
            get {
                return ResourceManager.GetString("ProfilePageDailyGoalTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageFollowerTitle {
            get {
                return ResourceManager.GetString("ProfilePageFollowerTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageFollowingTitle {
            get {
                return ResourceManager.GetString("ProfilePageFollowingTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageHourShortDescription {
            get {
                return ResourceManager.GetString("ProfilePageHourShortDescription", resourceCulture);
            }
        }
        
        public static string ProfilePageLoginButton {
            get {
                return ResourceManager.GetString("ProfilePageLoginButton", resourceCulture);
            }
        }
        
        public static string ProfilePageMinuteDescription {
            get {
                return ResourceManager.GetString("ProfilePageMinuteDescription", resourceCulture);
            }
        }
        
        public static string ProfilePageMinuteShortDescription {
            get {
                return ResourceManager.GetString("ProfilePageMinuteShortDescription", resourceCulture);
            }
        }
        
        public static string ProfilePageMinutesPlayedTitle {
            get {
                return ResourceManager.GetString("ProfilePageMinutesPlayedTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageSignUpButton {
            get {
                return ResourceManager.GetString("ProfilePageSignUpButton", resourceCulture);
            }
        }
        
        public static string ProfilePageSignUpDescription {
            get {
                return ResourceManager.GetString("ProfilePageSignUpDescription", resourceCulture);
            }
        }
        
        public static string ProfilePageTotalPlaytimeTitle {
            get {
                return ResourceManager.GetString("ProfilePageTotalPlaytimeTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageWeeklyGoalTitle {
            get {
                return ResourceManager.GetString("ProfilePageWeeklyGoalTitle", resourceCulture);
            }
        }
        
        public static string ProfilePageWeekMinutesDescriptionLabel {
            get {
                return ResourceManager.GetString("ProfilePageWeekMinutesDescriptionLabel", resourceCulture);
            }
        }
        
        public static string ProfilePlaytimeDaysText {
            get {
                return ResourceManager.GetString("ProfilePlaytimeDaysText", resourceCulture);
            }
        }
        
        public static string ProfilePlaytimeWeeksText {
            get {
                return ResourceManager.GetString("ProfilePlaytimeWeeksText", resourceCulture);
            }
        }
        
        public static string ProfileRootAccomplishmentsLabel {
            get {
                return ResourceManager.GetString("ProfileRootAccomplishmentsLabel", resourceCulture);
            }
        }
        
        public static string ProfileRootFollowButtonText {
            get {
                return ResourceManager.GetString("ProfileRootFollowButtonText", resourceCulture);
            }
        }
        
        public static string ProfileRootTitle {
            get {
                return ResourceManager.GetString("ProfileRootTitle", resourceCulture);
            }
        }
        
        public static string ProfileRootUnfollowButtonText {
            get {
                return ResourceManager.GetString("ProfileRootUnfollowButtonText", resourceCulture);
            }
        }
        
        public static string RecorderDisplayName {
            get {
                return ResourceManager.GetString("RecorderDisplayName", resourceCulture);
            }
        }
        
        public static string ResultsPageContinueButton {
            get {
                return ResourceManager.GetString("ResultsPageContinueButton", resourceCulture);
            }
        }
        
        public static string ResultsPageDescriptionPerformAccomplishment0 {
            get {
                return ResourceManager.GetString("ResultsPageDescriptionPerformAccomplishment0", resourceCulture);
            }
        }
        
        public static string ResultsPageDescriptionPerformAccomplishment1 {
            get {
                return ResourceManager.GetString("ResultsPageDescriptionPerformAccomplishment1", resourceCulture);
            }
        }
        
        public static string ResultsPageDescriptionPerformAccomplishment2 {
            get {
                return ResourceManager.GetString("ResultsPageDescriptionPerformAccomplishment2", resourceCulture);
            }
        }
        
        public static string ResultsPageDescriptionPerformAccomplishment3 {
            get {
                return ResourceManager.GetString("ResultsPageDescriptionPerformAccomplishment3", resourceCulture);
            }
        }
        
        public static string ResultsPageDetailedScoreLabel {
            get {
                return ResourceManager.GetString("ResultsPageDetailedScoreLabel", resourceCulture);
            }
        }
        
        public static string ResultsPageHeadlinePerformAccomplishment0 {
            get {
                return ResourceManager.GetString("ResultsPageHeadlinePerformAccomplishment0", resourceCulture);
            }
        }
        
        public static string ResultsPageHeadlinePerformAccomplishment1 {
            get {
                return ResourceManager.GetString("ResultsPageHeadlinePerformAccomplishment1", resourceCulture);
            }
        }
        
        public static string ResultsPageHeadlinePerformAccomplishment2 {
            get {
                return ResourceManager.GetString("ResultsPageHeadlinePerformAccomplishment2", resourceCulture);
            }
        }
        
        public static string ResultsPageHeadlinePerformAccomplishment3 {
            get {
                return ResourceManager.GetString("ResultsPageHeadlinePerformAccomplishment3", resourceCulture);
            }
        }
        
        public static string ResultsPageIntonationScoreLabel {
            get {
                return ResourceManager.GetString("ResultsPageIntonationScoreLabel", resourceCulture);
            }
        }
        
        public static string ResultsPageLeaderboardSeeAll {
            get {
                return ResourceManager.GetString("ResultsPageLeaderboardSeeAll", resourceCulture);
            }
        }
        
        public static string ResultsPageLeaderboardTitle {
            get {
                return ResourceManager.GetString("ResultsPageLeaderboardTitle", resourceCulture);
            }
        }
        
        public static string ResultsPageRhythmScoreLabel {
            get {
                return ResourceManager.GetString("ResultsPageRhythmScoreLabel", resourceCulture);
            }
        }
        
        public static string ResultsPageShareMessage {
            get {
                return ResourceManager.GetString("ResultsPageShareMessage", resourceCulture);
            }
        }
        
        public static string ResultsPageShareTitle {
            get {
                return ResourceManager.GetString("ResultsPageShareTitle", resourceCulture);
            }
        }
        
        public static string ResultsPageTempoScoreTotalLabel {
            get {
                return ResourceManager.GetString("ResultsPageTempoScoreTotalLabel", resourceCulture);
            }
        }
        
        public static string ResultsPageTitle {
            get {
                return ResourceManager.GetString("ResultsPageTitle", resourceCulture);
            }
        }
        
        public static string ResultsPageTryAgainButton {
            get {
                return ResourceManager.GetString("ResultsPageTryAgainButton", resourceCulture);
            }
        }
        
        public static string ResultsPageYourRankingLabel {
            get {
                return ResourceManager.GetString("ResultsPageYourRankingLabel", resourceCulture);
            }
        }
        
        public static string SaxophoneDisplayName {
            get {
                return ResourceManager.GetString("SaxophoneDisplayName", resourceCulture);
            }
        }
        
        public static string SearchUserDescription {
            get {
                return ResourceManager.GetString("SearchUserDescription", resourceCulture);
            }
        }
        
        public static string SearchUserNothingFoundDescription {
            get {
                return ResourceManager.GetString("SearchUserNothingFoundDescription", resourceCulture);
            }
        }
        
        public static string SearchUserNothingFoundTitle {
            get {
                return ResourceManager.GetString("SearchUserNothingFoundTitle", resourceCulture);
            }
        }
        
        public static string SearchUserPlaceholder {
            get {
                return ResourceManager.GetString("SearchUserPlaceholder", resourceCulture);
            }
        }
        
        public static string SearchUserTitle {
            get {
                return ResourceManager.GetString("SearchUserTitle", resourceCulture);
            }
        }
        
        public static string SeeAllSongs {
            get {
                return ResourceManager.GetString("SeeAllSongs", resourceCulture);
            }
        }
        
        public static string SelectionRequiredErrorMessage {
            get {
                return ResourceManager.GetString("SelectionRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string ServerErrorMessage {
            get {
                return ResourceManager.GetString("ServerErrorMessage", resourceCulture);
            }
        }
        
        public static string SettingsHelpDescription {
            get {
                return ResourceManager.GetString("SettingsHelpDescription", resourceCulture);
            }
        }
        
        public static string SettingsHelpTitle {
            get {
                return ResourceManager.GetString("SettingsHelpTitle", resourceCulture);
            }
        }
        
        public static string SettingsOtherTitle {
            get {
                return ResourceManager.GetString("SettingsOtherTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageAccountHeadingTitle {
            get {
                return ResourceManager.GetString("SettingsPageAccountHeadingTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageCacheClearedToastMessage {
            get {
                return ResourceManager.GetString("SettingsPageCacheClearedToastMessage", resourceCulture);
            }
        }
        
        public static string SettingsPageChangeInstrumenTitle {
            get {
                return ResourceManager.GetString("SettingsPageChangeInstrumenTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageClearCacheButtonTitle {
            get {
                return ResourceManager.GetString("SettingsPageClearCacheButtonTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageCopiedHint {
            get {
                return ResourceManager.GetString("SettingsPageCopiedHint", resourceCulture);
            }
        }
        
        public static string SettingsPageEditProfileTitle {
            get {
                return ResourceManager.GetString("SettingsPageEditProfileTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageGeneralHeadingTitle {
            get {
                return ResourceManager.GetString("SettingsPageGeneralHeadingTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageInviteFriendButtonTitle {
            get {
                return ResourceManager.GetString("SettingsPageInviteFriendButtonTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageInviteFriendsShareMessage {
            get {
                return ResourceManager.GetString("SettingsPageInviteFriendsShareMessage", resourceCulture);
            }
        }
        
        public static string SettingsPageInviteFriendsShareTitle {
            get {
                return ResourceManager.GetString("SettingsPageInviteFriendsShareTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageLoggedInViaAnonym {
            get {
                return ResourceManager.GetString("SettingsPageLoggedInViaAnonym", resourceCulture);
            }
        }
        
        public static string SettingsPageLoggedInViaApple {
            get {
                return ResourceManager.GetString("SettingsPageLoggedInViaApple", resourceCulture);
            }
        }
        
        public static string SettingsPageLoggedInViaFacebook {
            get {
                return ResourceManager.GetString("SettingsPageLoggedInViaFacebook", resourceCulture);
            }
        }
        
        public static string SettingsPageLoggedInViaMail {
            get {
                return ResourceManager.GetString("SettingsPageLoggedInViaMail", resourceCulture);
            }
        }
        
        public static string SettingsPageLogoutButtonTitle {
            get {
                return ResourceManager.GetString("SettingsPageLogoutButtonTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageRestorePurchasesTitle {
            get {
                return ResourceManager.GetString("SettingsPageRestorePurchasesTitle", resourceCulture);
            }
        }
        
        public static string SettingsPageTitle {
            get {
                return ResourceManager.GetString("SettingsPageTitle", resourceCulture);
            }
        }
        
        public static string SongCollectionFavoriteEmptyViewDescription {
            get {
                return ResourceManager.GetString("SongCollectionFavoriteEmptyViewDescription", resourceCulture);
            }
        }
        
        public static string SongCollectionFavoriteEmptyViewTitle {
            get {
                return ResourceManager.GetString("SongCollectionFavoriteEmptyViewTitle", resourceCulture);
            }
        }
        
        public static string SongCollectionFavoritesTitle {
            get {
                return ResourceManager.GetString("SongCollectionFavoritesTitle", resourceCulture);
            }
        }
        
        public static string SubscriptionPageEmptyProductInfosErrorMessage {
            get {
                return ResourceManager.GetString("SubscriptionPageEmptyProductInfosErrorMessage", resourceCulture);
            }
        }
        
        public static string SubscriptionPageWeekLabel {
            get {
                return ResourceManager.GetString("SubscriptionPageWeekLabel", resourceCulture);
            }
        }
        
        public static string SubscriptionPageYearLabel {
            get {
                return ResourceManager.GetString("SubscriptionPageYearLabel", resourceCulture);
            }
        }
        
        public static string SubscriptionRestoreFailedPageDescription {
            get {
                return ResourceManager.GetString("SubscriptionRestoreFailedPageDescription", resourceCulture);
            }
        }
        
        public static string SubscriptionRestoreFailedPageHeadline {
            get {
                return ResourceManager.GetString("SubscriptionRestoreFailedPageHeadline", resourceCulture);
            }
        }
        
        public static string SubscriptionRestorePageGoBackButton {
            get {
                return ResourceManager.GetString("SubscriptionRestorePageGoBackButton", resourceCulture);
            }
        }
        
        public static string SubscriptionRestoreSuccessPageDescription {
            get {
                return ResourceManager.GetString("SubscriptionRestoreSuccessPageDescription", resourceCulture);
            }
        }
        
        public static string SubscriptionRestoreSuccessPageHeadline {
            get {
                return ResourceManager.GetString("SubscriptionRestoreSuccessPageHeadline", resourceCulture);
            }
        }
        
        public static string SubscriptionSuccessPageDescription {
            get {
                return ResourceManager.GetString("SubscriptionSuccessPageDescription", resourceCulture);
            }
        }
        
        public static string SubscriptionSuccessPageGoBackButton {
            get {
                return ResourceManager.GetString("SubscriptionSuccessPageGoBackButton", resourceCulture);
            }
        }
        
        public static string SubscriptionSuccessPageHeadline {
            get {
                return ResourceManager.GetString("SubscriptionSuccessPageHeadline", resourceCulture);
            }
        }
        
        public static string TempoSliderTempoLabel {
            get {
                return ResourceManager.GetString("TempoSliderTempoLabel", resourceCulture);
            }
        }
        
        public static string TermsOfServiceLabel {
            get {
                return ResourceManager.GetString("TermsOfServiceLabel", resourceCulture);
            }
        }
        
        public static string TermsOfServiceUri {
            get {
                return ResourceManager.GetString("TermsOfServiceUri", resourceCulture);
            }
        }
        
        public static string TooManyRequestsErrorMessage {
            get {
                return ResourceManager.GetString("TooManyRequestsErrorMessage", resourceCulture);
            }
        }
        
        public static string TromboneDisplayName {
            get {
                return ResourceManager.GetString("TromboneDisplayName", resourceCulture);
            }
        }
        
        public static string TrumpetDisplayName {
            get {
                return ResourceManager.GetString("TrumpetDisplayName", resourceCulture);
            }
        }
        
        public static string TubaDisplayName {
            get {
                return ResourceManager.GetString("TubaDisplayName", resourceCulture);
            }
        }
        
        public static string TuneCalibrationPageDescription {
            get {
                return ResourceManager.GetString("TuneCalibrationPageDescription", resourceCulture);
            }
        }
        
        public static string TuneCalibrationPageTitle {
            get {
                return ResourceManager.GetString("TuneCalibrationPageTitle", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelA {
            get {
                return ResourceManager.GetString("TunerNoteLabelA", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelAb {
            get {
                return ResourceManager.GetString("TunerNoteLabelAb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelASharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelASharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelB {
            get {
                return ResourceManager.GetString("TunerNoteLabelB", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelBb {
            get {
                return ResourceManager.GetString("TunerNoteLabelBb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelBSharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelBSharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelC {
            get {
                return ResourceManager.GetString("TunerNoteLabelC", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelCb {
            get {
                return ResourceManager.GetString("TunerNoteLabelCb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelCSharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelCSharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelD {
            get {
                return ResourceManager.GetString("TunerNoteLabelD", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelDb {
            get {
                return ResourceManager.GetString("TunerNoteLabelDb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelDSharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelDSharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelE {
            get {
                return ResourceManager.GetString("TunerNoteLabelE", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelEb {
            get {
                return ResourceManager.GetString("TunerNoteLabelEb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelESharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelESharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelF {
            get {
                return ResourceManager.GetString("TunerNoteLabelF", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelFb {
            get {
                return ResourceManager.GetString("TunerNoteLabelFb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelFSharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelFSharp", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelG {
            get {
                return ResourceManager.GetString("TunerNoteLabelG", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelGb {
            get {
                return ResourceManager.GetString("TunerNoteLabelGb", resourceCulture);
            }
        }
        
        public static string TunerNoteLabelGSharp {
            get {
                return ResourceManager.GetString("TunerNoteLabelGSharp", resourceCulture);
            }
        }
        
        public static string TunerTonePlayedLabel1 {
            get {
                return ResourceManager.GetString("TunerTonePlayedLabel1", resourceCulture);
            }
        }
        
        public static string TunerTonePlayedLabel2 {
            get {
                return ResourceManager.GetString("TunerTonePlayedLabel2", resourceCulture);
            }
        }
        
        public static string ViolinDisplayName {
            get {
                return ResourceManager.GetString("ViolinDisplayName", resourceCulture);
            }
        }
        
        public static string ViolinTunerContinueButton {
            get {
                return ResourceManager.GetString("ViolinTunerContinueButton", resourceCulture);
            }
        }
        
        public static string ViolinTunerDefaultTextA {
            get {
                return ResourceManager.GetString("ViolinTunerDefaultTextA", resourceCulture);
            }
        }
        
        public static string ViolinTunerDefaultTextD {
            get {
                return ResourceManager.GetString("ViolinTunerDefaultTextD", resourceCulture);
            }
        }
        
        public static string ViolinTunerDefaultTextE {
            get {
                return ResourceManager.GetString("ViolinTunerDefaultTextE", resourceCulture);
            }
        }
        
        public static string ViolinTunerDefaultTextG {
            get {
                return ResourceManager.GetString("ViolinTunerDefaultTextG", resourceCulture);
            }
        }
        
        public static string ViolinTunerInTuneText {
            get {
                return ResourceManager.GetString("ViolinTunerInTuneText", resourceCulture);
            }
        }
        
        public static string ViolinTunerLittleBitTooHighText {
            get {
                return ResourceManager.GetString("ViolinTunerLittleBitTooHighText", resourceCulture);
            }
        }
        
        public static string ViolinTunerLittleBitTooLowText {
            get {
                return ResourceManager.GetString("ViolinTunerLittleBitTooLowText", resourceCulture);
            }
        }
        
        public static string ViolinTunerTooHighText {
            get {
                return ResourceManager.GetString("ViolinTunerTooHighText", resourceCulture);
            }
        }
        
        public static string ViolinTunerTooLowText {
            get {
                return ResourceManager.GetString("ViolinTunerTooLowText", resourceCulture);
            }
        }
        
        public static string VolumeSettingsBackingTrack {
            get {
                return ResourceManager.GetString("VolumeSettingsBackingTrack", resourceCulture);
            }
        }
        
        public static string VolumeSettingsHeadline {
            get {
                return ResourceManager.GetString("VolumeSettingsHeadline", resourceCulture);
            }
        }
        
        public static string VolumeSettingsInstrumentTrack {
            get {
                return ResourceManager.GetString("VolumeSettingsInstrumentTrack", resourceCulture);
            }
        }
        
        public static string VolumeSettingsInstrumentTrackNotAvailable {
            get {
                return ResourceManager.GetString("VolumeSettingsInstrumentTrackNotAvailable", resourceCulture);
            }
        }
        
        public static string VolumeSettingsMetronome {
            get {
                return ResourceManager.GetString("VolumeSettingsMetronome", resourceCulture);
            }
        }
        
        public static string WeeklyGoalPopupPageConfirmButton {
            get {
                return ResourceManager.GetString("WeeklyGoalPopupPageConfirmButton", resourceCulture);
            }
        }
        
        public static string WeeklyGoalPopupPageDaysDescription {
            get {
                return ResourceManager.GetString("WeeklyGoalPopupPageDaysDescription", resourceCulture);
            }
        }
        
        public static string WeeklyGoalPopupPageDescription {
            get {
                return ResourceManager.GetString("WeeklyGoalPopupPageDescription", resourceCulture);
            }
        }
        
        public static string WeeklyGoalPopupPageHeadline {
            get {
                return ResourceManager.GetString("WeeklyGoalPopupPageHeadline", resourceCulture);
            }
        }
        
        public static string YourScoreResultPage {
            get {
                return ResourceManager.GetString("YourScoreResultPage", resourceCulture);
            }
        }
        
        public static string MailSenderContactEmail {
            get {
                return ResourceManager.GetString("MailSenderContactEmail", resourceCulture);
            }
        }
        
        public static string DeleteUserTitle {
            get {
                return ResourceManager.GetString("DeleteUserTitle", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestion1Text {
            get {
                return ResourceManager.GetString("DeleteUserQuestion1Text", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestion1Title {
            get {
                return ResourceManager.GetString("DeleteUserQuestion1Title", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestionAnswerYes {
            get {
                return ResourceManager.GetString("DeleteUserQuestionAnswerYes", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestionAnswerNo {
            get {
                return ResourceManager.GetString("DeleteUserQuestionAnswerNo", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestion2Title {
            get {
                return ResourceManager.GetString("DeleteUserQuestion2Title", resourceCulture);
            }
        }
        
        public static string DeleteUserQuestion2Text {
            get {
                return ResourceManager.GetString("DeleteUserQuestion2Text", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse3Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse3Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerViolinCourse3Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerViolinCourse3Description", resourceCulture);
            }
        }
        
        public static string ResultsPagePlayedNotesScoreLabel {
            get {
                return ResourceManager.GetString("ResultsPagePlayedNotesScoreLabel", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageTitle {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageTitle", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageSubtitle {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageSubtitle", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageHeadphoneHint {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageHeadphoneHint", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleTitle {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleTitle", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleSubtitle {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleSubtitle", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageBackgroundMusicHint {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageBackgroundMusicHint", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse3Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse3Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerSaxophoneCourse3Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerSaxophoneCourse3Description", resourceCulture);
            }
        }
        
        public static string LearnPathSuccessfullyCompletedText {
            get {
                return ResourceManager.GetString("LearnPathSuccessfullyCompletedText", resourceCulture);
            }
        }
        
        public static string LearnPathChangeCourseText {
            get {
                return ResourceManager.GetString("LearnPathChangeCourseText", resourceCulture);
            }
        }
        
        public static string LearnPathNextOneText {
            get {
                return ResourceManager.GetString("LearnPathNextOneText", resourceCulture);
            }
        }
        
        public static string RequestSongPageMessageSend {
            get {
                return ResourceManager.GetString("RequestSongPageMessageSend", resourceCulture);
            }
        }
        
        public static string RequestSongPageMessageError {
            get {
                return ResourceManager.GetString("RequestSongPageMessageError", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeSubtitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeSubtitle", resourceCulture);
            }
        }
        
        public static string OnboardingHintDescription1 {
            get {
                return ResourceManager.GetString("OnboardingHintDescription1", resourceCulture);
            }
        }
        
        public static string OnboardingExperienceTitle {
            get {
                return ResourceManager.GetString("OnboardingExperienceTitle", resourceCulture);
            }
        }
        
        public static string OnboardingExperienceNeverPlayedBefore {
            get {
                return ResourceManager.GetString("OnboardingExperienceNeverPlayedBefore", resourceCulture);
            }
        }
        
        public static string OnboardingExperienceFewMonths {
            get {
                return ResourceManager.GetString("OnboardingExperienceFewMonths", resourceCulture);
            }
        }
        
        public static string OnboardingExperienceOverYear {
            get {
                return ResourceManager.GetString("OnboardingExperienceOverYear", resourceCulture);
            }
        }
        
        public static string OnboardingSongTitle {
            get {
                return ResourceManager.GetString("OnboardingSongTitle", resourceCulture);
            }
        }
        
        public static string OnboardingAgeTitle {
            get {
                return ResourceManager.GetString("OnboardingAgeTitle", resourceCulture);
            }
        }
        
        public static string OnboardingAgeSubtitle {
            get {
                return ResourceManager.GetString("OnboardingAgeSubtitle", resourceCulture);
            }
        }
        
        public static string OnboardingAgeUnder15 {
            get {
                return ResourceManager.GetString("OnboardingAgeUnder15", resourceCulture);
            }
        }
        
        public static string OnboardingAge15To30 {
            get {
                return ResourceManager.GetString("OnboardingAge15To30", resourceCulture);
            }
        }
        
        public static string OnboardingAge31to50 {
            get {
                return ResourceManager.GetString("OnboardingAge31to50", resourceCulture);
            }
        }
        
        public static string OnboardingAge51to66 {
            get {
                return ResourceManager.GetString("OnboardingAge51to66", resourceCulture);
            }
        }
        
        public static string OnboardingAge67AndOlder {
            get {
                return ResourceManager.GetString("OnboardingAge67AndOlder", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceTitle {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceTitle", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceFooter1 {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceFooter1", resourceCulture);
            }
        }
        
        public static string OnboardingHintTitle {
            get {
                return ResourceManager.GetString("OnboardingHintTitle", resourceCulture);
            }
        }
        
        public static string OnboardingPlanSubtitle {
            get {
                return ResourceManager.GetString("OnboardingPlanSubtitle", resourceCulture);
            }
        }
        
        public static string OnboardingPlanTitle {
            get {
                return ResourceManager.GetString("OnboardingPlanTitle", resourceCulture);
            }
        }
        
        public static string OnboardingNotificationTitle {
            get {
                return ResourceManager.GetString("OnboardingNotificationTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleSaxophone {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleSaxophone", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleTrumpet {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleTrumpet", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleClarinet {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleClarinet", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleFlute {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleFlute", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleRecorder {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleRecorder", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleEuphonium {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleEuphonium", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleTrombone {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleTrombone", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleHorn {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleHorn", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleTuba {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleTuba", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleViolin {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleViolin", resourceCulture);
            }
        }
        
        public static string ReviewFeedbackPageMessageSend {
            get {
                return ResourceManager.GetString("ReviewFeedbackPageMessageSend", resourceCulture);
            }
        }
        
        public static string ReviewFeedbackPageMessageError {
            get {
                return ResourceManager.GetString("ReviewFeedbackPageMessageError", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageCode {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageCode", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageCodeBelow {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageCodeBelow", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageResend {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageResend", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageTitle {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageTitle", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageSubTitle {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageSubTitle", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageNotAccount {
            get {
                return ResourceManager.GetString("PWLessLoginPageNotAccount", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageOr {
            get {
                return ResourceManager.GetString("PWLessLoginPageOr", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageProfile {
            get {
                return ResourceManager.GetString("PWLessLoginPageProfile", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageSignUp {
            get {
                return ResourceManager.GetString("PWLessLoginPageSignUp", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageSubTitle {
            get {
                return ResourceManager.GetString("PWLessLoginPageSubTitle", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageTitle {
            get {
                return ResourceManager.GetString("PWLessLoginPageTitle", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageValidEmail {
            get {
                return ResourceManager.GetString("PWLessLoginPageValidEmail", resourceCulture);
            }
        }
        
        public static string PWLessLoginPopupPageAccount {
            get {
                return ResourceManager.GetString("PWLessLoginPopupPageAccount", resourceCulture);
            }
        }
        
        public static string PWLessLoginPopupPageLogIn {
            get {
                return ResourceManager.GetString("PWLessLoginPopupPageLogIn", resourceCulture);
            }
        }
        
        public static string PWLessLoginPopupPagePlayTime {
            get {
                return ResourceManager.GetString("PWLessLoginPopupPagePlayTime", resourceCulture);
            }
        }
        
        public static string PWLessLoginPopupPageTitle {
            get {
                return ResourceManager.GetString("PWLessLoginPopupPageTitle", resourceCulture);
            }
        }
        
        public static string PWLessSignUpPageContinueEmail {
            get {
                return ResourceManager.GetString("PWLessSignUpPageContinueEmail", resourceCulture);
            }
        }
        
        public static string PWLessSignUpPageGuest {
            get {
                return ResourceManager.GetString("PWLessSignUpPageGuest", resourceCulture);
            }
        }
        
        public static string PWLessSignUpPageSubTitle {
            get {
                return ResourceManager.GetString("PWLessSignUpPageSubTitle", resourceCulture);
            }
        }
        
        public static string PWLessSignUpPageGuestNotRecommendedLabel {
            get {
                return ResourceManager.GetString("PWLessSignUpPageGuestNotRecommendedLabel", resourceCulture);
            }
        }
        
        public static string SettingsPageGetPremiumTitle {
            get {
                return ResourceManager.GetString("SettingsPageGetPremiumTitle", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionRiskFree {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionRiskFree", resourceCulture);
            }
        }
        
        public static string PWLessLoginPageEmailPlaceholder {
            get {
                return ResourceManager.GetString("PWLessLoginPageEmailPlaceholder", resourceCulture);
            }
        }
        
        public static string PWLessCheckYourEmailPageInvalidCodeMessage {
            get {
                return ResourceManager.GetString("PWLessCheckYourEmailPageInvalidCodeMessage", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitleAltoSaxophone {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitleAltoSaxophone", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTromboneCourse1Headline {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTromboneCourse1Headline", resourceCulture);
            }
        }
        
        public static string CourseSelectionManagerTromboneCourse1Description {
            get {
                return ResourceManager.GetString("CourseSelectionManagerTromboneCourse1Description", resourceCulture);
            }
        }
        
        public static string ContactTeacherButtonSubTitleTrombone {
            get {
                return ResourceManager.GetString("ContactTeacherButtonSubTitleTrombone", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageGotItButton {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageGotItButton", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageDontShowAgainButton {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageDontShowAgainButton", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageLandscapeHint {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageLandscapeHint", resourceCulture);
            }
        }
        
        public static string MainPageAudioRecognitionIssuePopupPageQuietEnvironmentHint {
            get {
                return ResourceManager.GetString("MainPageAudioRecognitionIssuePopupPageQuietEnvironmentHint", resourceCulture);
            }
        }
        
        public static string TunerViewGivePermissionHeadline {
            get {
                return ResourceManager.GetString("TunerViewGivePermissionHeadline", resourceCulture);
            }
        }
        
        public static string TunerViewGivePermissionButton {
            get {
                return ResourceManager.GetString("TunerViewGivePermissionButton", resourceCulture);
            }
        }
        
        public static string TunerViewGivePermissionDescription {
            get {
                return ResourceManager.GetString("TunerViewGivePermissionDescription", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageTooExpensive {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageTooExpensive", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageAfraidOfCharge {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageAfraidOfCharge", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageUnhappy {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageUnhappy", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageUseOtherMethod {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageUseOtherMethod", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageNoInstrument {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageNoInstrument", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageTitle {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageTitle", resourceCulture);
            }
        }
        
        public static string FreeTrialCancellationReasonPageSendButton {
            get {
                return ResourceManager.GetString("FreeTrialCancellationReasonPageSendButton", resourceCulture);
            }
        }
        
        public static string SettingsPageGiveFeedbackButtonTitle {
            get {
                return ResourceManager.GetString("SettingsPageGiveFeedbackButtonTitle", resourceCulture);
            }
        }
        
        public static string ContactUsPageTitle {
            get {
                return ResourceManager.GetString("ContactUsPageTitle", resourceCulture);
            }
        }
        
        public static string MessageRequiredErrorMessage {
            get {
                return ResourceManager.GetString("MessageRequiredErrorMessage", resourceCulture);
            }
        }
        
        public static string ContactUsPageEmailHint {
            get {
                return ResourceManager.GetString("ContactUsPageEmailHint", resourceCulture);
            }
        }
        
        public static string ContactUsPageMessageHint {
            get {
                return ResourceManager.GetString("ContactUsPageMessageHint", resourceCulture);
            }
        }
        
        public static string ContactUsPageDescription {
            get {
                return ResourceManager.GetString("ContactUsPageDescription", resourceCulture);
            }
        }
        
        public static string ContactUsPageSubmitButton {
            get {
                return ResourceManager.GetString("ContactUsPageSubmitButton", resourceCulture);
            }
        }
        
        public static string ContactUsPageMessagePlaceholder {
            get {
                return ResourceManager.GetString("ContactUsPageMessagePlaceholder", resourceCulture);
            }
        }
        
        public static string ContactUsPageMessageSent {
            get {
                return ResourceManager.GetString("ContactUsPageMessageSent", resourceCulture);
            }
        }
        
        public static string ContactUsPageMessageError {
            get {
                return ResourceManager.GetString("ContactUsPageMessageError", resourceCulture);
            }
        }
        
        public static string OnboardingLearningAnotherApp {
            get {
                return ResourceManager.GetString("OnboardingLearningAnotherApp", resourceCulture);
            }
        }
        
        public static string OnboardingLearningBooks {
            get {
                return ResourceManager.GetString("OnboardingLearningBooks", resourceCulture);
            }
        }
        
        public static string OnboardingLearningFamily {
            get {
                return ResourceManager.GetString("OnboardingLearningFamily", resourceCulture);
            }
        }
        
        public static string OnboardingLearningPrivateLessons {
            get {
                return ResourceManager.GetString("OnboardingLearningPrivateLessons", resourceCulture);
            }
        }
        
        public static string OnboardingLearningGroupLessons {
            get {
                return ResourceManager.GetString("OnboardingLearningGroupLessons", resourceCulture);
            }
        }
        
        public static string OnboardingLearningOnlineTutorials {
            get {
                return ResourceManager.GetString("OnboardingLearningOnlineTutorials", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceFooter2 {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceFooter2", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceFooter3 {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceFooter3", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceFooter4 {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceFooter4", resourceCulture);
            }
        }
        
        public static string OnboardingNoExperienceFooter5 {
            get {
                return ResourceManager.GetString("OnboardingNoExperienceFooter5", resourceCulture);
            }
        }
        
        public static string LessonCompletedPageTitle {
            get {
                return ResourceManager.GetString("LessonCompletedPageTitle", resourceCulture);
            }
        }
        
        public static string LessonCompletedPageDescription {
            get {
                return ResourceManager.GetString("LessonCompletedPageDescription", resourceCulture);
            }
        }
        
        public static string FeedbackPageTitle {
            get {
                return ResourceManager.GetString("FeedbackPageTitle", resourceCulture);
            }
        }
        
        public static string FeedbackPageUnsatisfying {
            get {
                return ResourceManager.GetString("FeedbackPageUnsatisfying", resourceCulture);
            }
        }
        
        public static string FeedbackPageExciting {
            get {
                return ResourceManager.GetString("FeedbackPageExciting", resourceCulture);
            }
        }
        
        public static string FeedbackPageSubmitButton {
            get {
                return ResourceManager.GetString("FeedbackPageSubmitButton", resourceCulture);
            }
        }
        
        public static string FeedbackMorePageTitle {
            get {
                return ResourceManager.GetString("FeedbackMorePageTitle", resourceCulture);
            }
        }
        
        public static string FeedbackMorePageEditorPlaceholder {
            get {
                return ResourceManager.GetString("FeedbackMorePageEditorPlaceholder", resourceCulture);
            }
        }
        
        public static string FeedbackMorePageDescription {
            get {
                return ResourceManager.GetString("FeedbackMorePageDescription", resourceCulture);
            }
        }
        
        public static string FeedbackMorePageSendFeedbackButton {
            get {
                return ResourceManager.GetString("FeedbackMorePageSendFeedbackButton", resourceCulture);
            }
        }
        
        public static string FeedbackMorePageMaybeLater {
            get {
                return ResourceManager.GetString("FeedbackMorePageMaybeLater", resourceCulture);
            }
        }
        
        public static string FeedbackReviewPageTitle {
            get {
                return ResourceManager.GetString("FeedbackReviewPageTitle", resourceCulture);
            }
        }
        
        public static string FeedbackReviewPageSubtitle {
            get {
                return ResourceManager.GetString("FeedbackReviewPageSubtitle", resourceCulture);
            }
        }
        
        public static string FeedbackReviewPageGiveReviewButton {
            get {
                return ResourceManager.GetString("FeedbackReviewPageGiveReviewButton", resourceCulture);
            }
        }
        
        public static string SubscriptionPageDescriptionDroid {
            get {
                return ResourceManager.GetString("SubscriptionPageDescriptionDroid", resourceCulture);
            }
        }
        
        public static string SettingsPageManageSubscriptionTitle {
            get {
                return ResourceManager.GetString("SettingsPageManageSubscriptionTitle", resourceCulture);
            }
        }
        
        public static string OnboardingSongSkipButton {
            get {
                return ResourceManager.GetString("OnboardingSongSkipButton", resourceCulture);
            }
        }
        
        public static string OnboardingGreatChoiceTitle1 {
            get {
                return ResourceManager.GetString("OnboardingGreatChoiceTitle1", resourceCulture);
            }
        }
        
        public static string OnboardingGreatChoiceTitle2 {
            get {
                return ResourceManager.GetString("OnboardingGreatChoiceTitle2", resourceCulture);
            }
        }
        
        public static string OnboardingGreatChoiceTitle3 {
            get {
                return ResourceManager.GetString("OnboardingGreatChoiceTitle3", resourceCulture);
            }
        }
        
        public static string VideoPageBackButton {
            get {
                return ResourceManager.GetString("VideoPageBackButton", resourceCulture);
            }
        }
        
        public static string VideoPageNextButton {
            get {
                return ResourceManager.GetString("VideoPageNextButton", resourceCulture);
            }
        }
        
        public static string VideoPageReplayButton {
            get {
                return ResourceManager.GetString("VideoPageReplayButton", resourceCulture);
            }
        }
        
        public static string VideoPageContinueButton {
            get {
                return ResourceManager.GetString("VideoPageContinueButton", resourceCulture);
            }
        }
        
        public static string ViolinTunerHelpTutorialEntryTitle {
            get {
                return ResourceManager.GetString("ViolinTunerHelpTutorialEntryTitle", resourceCulture);
            }
        }
        
        public static string ViolinTunerHelpTitle {
            get {
                return ResourceManager.GetString("ViolinTunerHelpTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageFreeTrialButton {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageFreeTrialButton", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageSubscribeButton {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageSubscribeButton", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageSubscribeDescription {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageSubscribeDescription", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageDescription1 {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageDescription1", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageDescription3 {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageDescription3", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageTitle {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageAnnuallyTitle {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageAnnuallyTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageMonthlyTitle {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageMonthlyTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageAnnuallyPricing {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageAnnuallyPricing", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageMonthlyPricing {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageMonthlyPricing", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageFreeTrial {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageFreeTrial", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageRestorePurchase {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageRestorePurchase", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageTermsConditions {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageTermsConditions", resourceCulture);
            }
        }
        
        public static string ViolinTunerDefaultTitle {
            get {
                return ResourceManager.GetString("ViolinTunerDefaultTitle", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionOfferTitle {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionOfferTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageBestPriceLabel {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageBestPriceLabel", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle1 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle1", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle1 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle1", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle2 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle2", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle2 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle2", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle3 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle3", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle3 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle3", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle4 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle4", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle4 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle4", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle5 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle5", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle5 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle5", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle6 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle6", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle6 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle6", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle7 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle7", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle7 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle7", resourceCulture);
            }
        }
        
        public static string LoadingPageHintTitle8 {
            get {
                return ResourceManager.GetString("LoadingPageHintTitle8", resourceCulture);
            }
        }
        
        public static string LoadingPageHintSubTitle8 {
            get {
                return ResourceManager.GetString("LoadingPageHintSubTitle8", resourceCulture);
            }
        }
        
        public static string OfferSubscriptionPopupOpenButton {
            get {
                return ResourceManager.GetString("OfferSubscriptionPopupOpenButton", resourceCulture);
            }
        }
        
        public static string OfferSubscriptionPopupTitle {
            get {
                return ResourceManager.GetString("OfferSubscriptionPopupTitle", resourceCulture);
            }
        }
        
        public static string OfferSubscriptionSavingDescription {
            get {
                return ResourceManager.GetString("OfferSubscriptionSavingDescription", resourceCulture);
            }
        }
        
        public static string OfferSubscriptionSubscribeButton {
            get {
                return ResourceManager.GetString("OfferSubscriptionSubscribeButton", resourceCulture);
            }
        }
        
        public static string OfferSubscriptionBadgeTitle {
            get {
                return ResourceManager.GetString("OfferSubscriptionBadgeTitle", resourceCulture);
            }
        }
        
        public static string TeacherAssistSubscriptionTitle {
            get {
                return ResourceManager.GetString("TeacherAssistSubscriptionTitle", resourceCulture);
            }
        }
        
        public static string TeacherAssistMonths {
            get {
                return ResourceManager.GetString("TeacherAssistMonths", resourceCulture);
            }
        }
        
        public static string TeacherAssistTaltatraPremium {
            get {
                return ResourceManager.GetString("TeacherAssistTaltatraPremium", resourceCulture);
            }
        }
        
        public static string TeacherAssistPriceLabel {
            get {
                return ResourceManager.GetString("TeacherAssistPriceLabel", resourceCulture);
            }
        }
        
        public static string TeacherAssistRecommendedBundle {
            get {
                return ResourceManager.GetString("TeacherAssistRecommendedBundle", resourceCulture);
            }
        }
        
        public static string TeacherAssistDescription1 {
            get {
                return ResourceManager.GetString("TeacherAssistDescription1", resourceCulture);
            }
        }
        
        public static string TeacherAssistDescription2 {
            get {
                return ResourceManager.GetString("TeacherAssistDescription2", resourceCulture);
            }
        }
        
        public static string TeacherAssistDescription3 {
            get {
                return ResourceManager.GetString("TeacherAssistDescription3", resourceCulture);
            }
        }
        
        public static string TeacherAssistHowItWorksTitle {
            get {
                return ResourceManager.GetString("TeacherAssistHowItWorksTitle", resourceCulture);
            }
        }
        
        public static string TeacherAssistContinueButton {
            get {
                return ResourceManager.GetString("TeacherAssistContinueButton", resourceCulture);
            }
        }
        
        public static string TeacherAssistSkipButton {
            get {
                return ResourceManager.GetString("TeacherAssistSkipButton", resourceCulture);
            }
        }
        
        public static string TeacherAssistHowItWorksContent {
            get {
                return ResourceManager.GetString("TeacherAssistHowItWorksContent", resourceCulture);
            }
        }
        
        public static string AppActionDontRemoveTheApp {
            get {
                return ResourceManager.GetString("AppActionDontRemoveTheApp", resourceCulture);
            }
        }
        
        public static string AppActionAnyProblem {
            get {
                return ResourceManager.GetString("AppActionAnyProblem", resourceCulture);
            }
        }
        
        public static string AppActionSpecialOffer {
            get {
                return ResourceManager.GetString("AppActionSpecialOffer", resourceCulture);
            }
        }
        
        public static string AppActionDontRemoveTheAppSubTitle {
            get {
                return ResourceManager.GetString("AppActionDontRemoveTheAppSubTitle", resourceCulture);
            }
        }
        
        public static string AppActionAnyProblemSubTitle {
            get {
                return ResourceManager.GetString("AppActionAnyProblemSubTitle", resourceCulture);
            }
        }
        
        public static string AppActionSpecialOfferSubTitle {
            get {
                return ResourceManager.GetString("AppActionSpecialOfferSubTitle", resourceCulture);
            }
        }
        
        public static string OnboardingContinueButton {
            get {
                return ResourceManager.GetString("OnboardingContinueButton", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentGroupTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentGroupTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeEuphoniumTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeEuphoniumTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeClarinetTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeClarinetTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeFluteTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeFluteTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeRecorderTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeRecorderTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeHornTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeHornTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeTromboneTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeTromboneTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeSaxophoneTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeSaxophoneTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeTrumpetTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeTrumpetTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeViolinTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeViolinTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeTubaTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeTubaTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentGroupMissingInstrument {
            get {
                return ResourceManager.GetString("OnboardingInstrumentGroupMissingInstrument", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypeNeedHelp {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypeNeedHelp", resourceCulture);
            }
        }
        
        public static string OnboardingNotificationSubtitle1 {
            get {
                return ResourceManager.GetString("OnboardingNotificationSubtitle1", resourceCulture);
            }
        }
        
        public static string OnboardingNotificationSubtitle2 {
            get {
                return ResourceManager.GetString("OnboardingNotificationSubtitle2", resourceCulture);
            }
        }
        
        public static string OnboardingNotificationSubtitle3 {
            get {
                return ResourceManager.GetString("OnboardingNotificationSubtitle3", resourceCulture);
            }
        }
        
        public static string OnboardingHintDescription2 {
            get {
                return ResourceManager.GetString("OnboardingHintDescription2", resourceCulture);
            }
        }
        
        public static string OnboardingHintDescription3 {
            get {
                return ResourceManager.GetString("OnboardingHintDescription3", resourceCulture);
            }
        }
        
        public static string OnboardingHintDescription4 {
            get {
                return ResourceManager.GetString("OnboardingHintDescription4", resourceCulture);
            }
        }
        
        public static string OnboardingHintDescription5 {
            get {
                return ResourceManager.GetString("OnboardingHintDescription5", resourceCulture);
            }
        }
        
        public static string OnboardingNotificationImage {
            get {
                return ResourceManager.GetString("OnboardingNotificationImage", resourceCulture);
            }
        }
        
        public static string OnboardingLearningTitle1 {
            get {
                return ResourceManager.GetString("OnboardingLearningTitle1", resourceCulture);
            }
        }
        
        public static string OnboardingLearningTitle2 {
            get {
                return ResourceManager.GetString("OnboardingLearningTitle2", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionCancellationTitle {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionCancellationTitle", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionCancellationDescription {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionCancellationDescription", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionCancellationCancelButton {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionCancellationCancelButton", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionCancellationOkButton {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionCancellationOkButton", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageDescription2 {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageDescription2", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageDescription4 {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageDescription4", resourceCulture);
            }
        }
        
        public static string SearchSongsCancelButton {
            get {
                return ResourceManager.GetString("SearchSongsCancelButton", resourceCulture);
            }
        }
        
        public static string SearchSongsPlaceholderText {
            get {
                return ResourceManager.GetString("SearchSongsPlaceholderText", resourceCulture);
            }
        }
        
        public static string SearchSongsEmptyResultTitle {
            get {
                return ResourceManager.GetString("SearchSongsEmptyResultTitle", resourceCulture);
            }
        }
        
        public static string SearchSongsEmptyResultSubTitle {
            get {
                return ResourceManager.GetString("SearchSongsEmptyResultSubTitle", resourceCulture);
            }
        }
        
        public static string SearchSongsTrendingTitle {
            get {
                return ResourceManager.GetString("SearchSongsTrendingTitle", resourceCulture);
            }
        }
        
        public static string SearchSongsTrending1 {
            get {
                return ResourceManager.GetString("SearchSongsTrending1", resourceCulture);
            }
        }
        
        public static string SearchSongsTrending2 {
            get {
                return ResourceManager.GetString("SearchSongsTrending2", resourceCulture);
            }
        }
        
        public static string SearchSongsTrending3 {
            get {
                return ResourceManager.GetString("SearchSongsTrending3", resourceCulture);
            }
        }
        
        public static string SearchSongsTrending4 {
            get {
                return ResourceManager.GetString("SearchSongsTrending4", resourceCulture);
            }
        }
        
        public static string SearchSongsTrending5 {
            get {
                return ResourceManager.GetString("SearchSongsTrending5", resourceCulture);
            }
        }
        
        public static string BrowseSongsRequestSongsTitle {
            get {
                return ResourceManager.GetString("BrowseSongsRequestSongsTitle", resourceCulture);
            }
        }
        
        public static string BrowseSongsRequestSongsButton {
            get {
                return ResourceManager.GetString("BrowseSongsRequestSongsButton", resourceCulture);
            }
        }
        
        public static string RequestSongTitle {
            get {
                return ResourceManager.GetString("RequestSongTitle", resourceCulture);
            }
        }
        
        public static string RequestSongSubtitle1 {
            get {
                return ResourceManager.GetString("RequestSongSubtitle1", resourceCulture);
            }
        }
        
        public static string RequestSongSubtitle2 {
            get {
                return ResourceManager.GetString("RequestSongSubtitle2", resourceCulture);
            }
        }
        
        public static string RequestSongSubtitle3 {
            get {
                return ResourceManager.GetString("RequestSongSubtitle3", resourceCulture);
            }
        }
        
        public static string RequestSongSubtitle4 {
            get {
                return ResourceManager.GetString("RequestSongSubtitle4", resourceCulture);
            }
        }
        
        public static string RequestSongSubtitle5 {
            get {
                return ResourceManager.GetString("RequestSongSubtitle5", resourceCulture);
            }
        }
        
        public static string RequestSongPlaceholder {
            get {
                return ResourceManager.GetString("RequestSongPlaceholder", resourceCulture);
            }
        }
        
        public static string RequestSongErrorMessage {
            get {
                return ResourceManager.GetString("RequestSongErrorMessage", resourceCulture);
            }
        }
        
        public static string SubmitButton {
            get {
                return ResourceManager.GetString("SubmitButton", resourceCulture);
            }
        }
        
        public static string SearchSongsSuggestionTitle {
            get {
                return ResourceManager.GetString("SearchSongsSuggestionTitle", resourceCulture);
            }
        }
        
        public static string TeacherAiWelcomeMessage {
            get {
                return ResourceManager.GetString("TeacherAiWelcomeMessage", resourceCulture);
            }
        }
        
        public static string TeacherAiViolinTitle {
            get {
                return ResourceManager.GetString("TeacherAiViolinTitle", resourceCulture);
            }
        }
        
        public static string TeacherAiThinking {
            get {
                return ResourceManager.GetString("TeacherAiThinking", resourceCulture);
            }
        }
        
        public static string TeacherAiInternetBack {
            get {
                return ResourceManager.GetString("TeacherAiInternetBack", resourceCulture);
            }
        }
        
        public static string TeacherAiNoInternet {
            get {
                return ResourceManager.GetString("TeacherAiNoInternet", resourceCulture);
            }
        }
        
        public static string TeacherAiHelpfulQuestionMessage {
            get {
                return ResourceManager.GetString("TeacherAiHelpfulQuestionMessage", resourceCulture);
            }
        }
        
        public static string TeacherAiHelpfulQuestionNo {
            get {
                return ResourceManager.GetString("TeacherAiHelpfulQuestionNo", resourceCulture);
            }
        }
        
        public static string TeacherAiHelpfulQuestionTitle {
            get {
                return ResourceManager.GetString("TeacherAiHelpfulQuestionTitle", resourceCulture);
            }
        }
        
        public static string TeacherAiHelpfulQuestionYes {
            get {
                return ResourceManager.GetString("TeacherAiHelpfulQuestionYes", resourceCulture);
            }
        }
        
        public static string InstrumentGroupStrings {
            get {
                return ResourceManager.GetString("InstrumentGroupStrings", resourceCulture);
            }
        }
        
        public static string InstrumentGroupKeys {
            get {
                return ResourceManager.GetString("InstrumentGroupKeys", resourceCulture);
            }
        }
        
        public static string InstrumentGroupWind {
            get {
                return ResourceManager.GetString("InstrumentGroupWind", resourceCulture);
            }
        }
        
        public static string PianoDisplayName {
            get {
                return ResourceManager.GetString("PianoDisplayName", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentTypePianoTitle {
            get {
                return ResourceManager.GetString("OnboardingInstrumentTypePianoTitle", resourceCulture);
            }
        }
        
        public static string OnboardingInstrumentAvailabilityPageTitlePiano {
            get {
                return ResourceManager.GetString("OnboardingInstrumentAvailabilityPageTitlePiano", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialTitle {
            get {
                return ResourceManager.GetString("OptInFreeTrialTitle", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialDescription1 {
            get {
                return ResourceManager.GetString("OptInFreeTrialDescription1", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialDescription2 {
            get {
                return ResourceManager.GetString("OptInFreeTrialDescription2", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialDescription3 {
            get {
                return ResourceManager.GetString("OptInFreeTrialDescription3", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialMonthlyPriceTitle {
            get {
                return ResourceManager.GetString("OptInFreeTrialMonthlyPriceTitle", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialPricingDescription1 {
            get {
                return ResourceManager.GetString("OptInFreeTrialPricingDescription1", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialPricingDescription2 {
            get {
                return ResourceManager.GetString("OptInFreeTrialPricingDescription2", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialEnableFreeTrial1 {
            get {
                return ResourceManager.GetString("OptInFreeTrialEnableFreeTrial1", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialEnableFreeTrial2 {
            get {
                return ResourceManager.GetString("OptInFreeTrialEnableFreeTrial2", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialStart1 {
            get {
                return ResourceManager.GetString("OptInFreeTrialStart1", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialStart2 {
            get {
                return ResourceManager.GetString("OptInFreeTrialStart2", resourceCulture);
            }
        }
        
        public static string OptInFreeTrialStart3 {
            get {
                return ResourceManager.GetString("OptInFreeTrialStart3", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionCancellationNonFreeTrialOkButton {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionCancellationNonFreeTrialOkButton", resourceCulture);
            }
        }
        
        public static string PaymentPendingHintOkButton {
            get {
                return ResourceManager.GetString("PaymentPendingHintOkButton", resourceCulture);
            }
        }
        
        public static string PaymentPendingHintTitle {
            get {
                return ResourceManager.GetString("PaymentPendingHintTitle", resourceCulture);
            }
        }
        
        public static string PaymentPendingHintMessageApple {
            get {
                return ResourceManager.GetString("PaymentPendingHintMessageApple", resourceCulture);
            }
        }
        
        public static string PaymentPendingHintMessageGoogle {
            get {
                return ResourceManager.GetString("PaymentPendingHintMessageGoogle", resourceCulture);
            }
        }
        
        public static string AndroidStoreErrorMessage {
            get {
                return ResourceManager.GetString("AndroidStoreErrorMessage", resourceCulture);
            }
        }
        
        public static string AndroidStoreUnavailableMessage {
            get {
                return ResourceManager.GetString("AndroidStoreUnavailableMessage", resourceCulture);
            }
        }
        
        public static string FriendReferralTitle {
            get {
                return ResourceManager.GetString("FriendReferralTitle", resourceCulture);
            }
        }
        
        public static string FriendReferralDescription1 {
            get {
                return ResourceManager.GetString("FriendReferralDescription1", resourceCulture);
            }
        }
        
        public static string FriendReferralDescription2 {
            get {
                return ResourceManager.GetString("FriendReferralDescription2", resourceCulture);
            }
        }
        
        public static string FriendReferralDescription3 {
            get {
                return ResourceManager.GetString("FriendReferralDescription3", resourceCulture);
            }
        }
        
        public static string FriendReferralDescription4 {
            get {
                return ResourceManager.GetString("FriendReferralDescription4", resourceCulture);
            }
        }
        
        public static string FriendReferralDescription5 {
            get {
                return ResourceManager.GetString("FriendReferralDescription5", resourceCulture);
            }
        }
        
        public static string FriendReferralUnlockButton {
            get {
                return ResourceManager.GetString("FriendReferralUnlockButton", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionTitle1 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionTitle1", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionTitle2 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionTitle2", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionTitle3 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionTitle3", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionDescription {
            get {
                return ResourceManager.GetString("FriendPassRedemptionDescription", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionTaltatraTitle1 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionTaltatraTitle1", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionTaltatraTitle2 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionTaltatraTitle2", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionOffer {
            get {
                return ResourceManager.GetString("FriendPassRedemptionOffer", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionDays {
            get {
                return ResourceManager.GetString("FriendPassRedemptionDays", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionLimitedOffer {
            get {
                return ResourceManager.GetString("FriendPassRedemptionLimitedOffer", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionRemaining1 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionRemaining1", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionRemaining2 {
            get {
                return ResourceManager.GetString("FriendPassRedemptionRemaining2", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionShare {
            get {
                return ResourceManager.GetString("FriendPassRedemptionShare", resourceCulture);
            }
        }
        
        public static string FriendPassRedemptionShareDescription {
            get {
                return ResourceManager.GetString("FriendPassRedemptionShareDescription", resourceCulture);
            }
        }
        
        public static string FriendPassInviteFriend {
            get {
                return ResourceManager.GetString("FriendPassInviteFriend", resourceCulture);
            }
        }
        
        public static string UnlockWithPremiumButton {
            get {
                return ResourceManager.GetString("UnlockWithPremiumButton", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferTitle1 {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferTitle1", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferTitle2 {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferTitle2", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferOverReviews {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferOverReviews", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferReviews {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferReviews", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferStudents1 {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferStudents1", resourceCulture);
            }
        }
        
        public static string SpecialDiscountOfferStudents2 {
            get {
                return ResourceManager.GetString("SpecialDiscountOfferStudents2", resourceCulture);
            }
        }
        
        public static string PromotionalDescription {
            get {
                return ResourceManager.GetString("PromotionalDescription", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string OnboardingSpecialOfferDiscountedMonthly {
            get {
                return ResourceManager.GetString("OnboardingSpecialOfferDiscountedMonthly", resourceCulture);
            }
        }
        
        public static string OnboardingSpecialOfferTitle {
            get {
                return ResourceManager.GetString("OnboardingSpecialOfferTitle", resourceCulture);
            }
        }
        
        public static string OnboardingSpecialOfferDiscount {
            get {
                return ResourceManager.GetString("OnboardingSpecialOfferDiscount", resourceCulture);
            }
        }
        
        public static string OnboardingSpecialOfferAnnualMonths {
            get {
                return ResourceManager.GetString("OnboardingSpecialOfferAnnualMonths", resourceCulture);
            }
        }
        
        public static string ConfirmationSkipSpecialOfferBackButton {
            get {
                return ResourceManager.GetString("ConfirmationSkipSpecialOfferBackButton", resourceCulture);
            }
        }
        
        public static string ConfirmationSkipSpecialOfferDescription {
            get {
                return ResourceManager.GetString("ConfirmationSkipSpecialOfferDescription", resourceCulture);
            }
        }
        
        public static string ConfirmationSkipSpecialOfferDismissButton {
            get {
                return ResourceManager.GetString("ConfirmationSkipSpecialOfferDismissButton", resourceCulture);
            }
        }
        
        public static string ConfirmationSkipSpecialOfferTitle {
            get {
                return ResourceManager.GetString("ConfirmationSkipSpecialOfferTitle", resourceCulture);
            }
        }
        
        public static string PromotionalTitle {
            get {
                return ResourceManager.GetString("PromotionalTitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodTitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodTitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodSubtitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodSubtitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodSelfStudyTitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodSelfStudyTitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodSelfStudySubtitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodSelfStudySubtitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodOnlineLessonsTitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodOnlineLessonsTitle", resourceCulture);
            }
        }
        
        public static string OnboardingPreferredLearningMethodOnlineLessonsSubtitle {
            get {
                return ResourceManager.GetString("OnboardingPreferredLearningMethodOnlineLessonsSubtitle", resourceCulture);
            }
        }
        
        public static string SimpleSubscriptionPageSubscribeDescriptionAndroid {
            get {
                return ResourceManager.GetString("SimpleSubscriptionPageSubscribeDescriptionAndroid", resourceCulture);
            }
        }
        
        public static string FreeTrialSubscriptionRiskFreeAndroid {
            get {
                return ResourceManager.GetString("FreeTrialSubscriptionRiskFreeAndroid", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
