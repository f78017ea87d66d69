/*
 * Plays a "lesson completed" sound the first time this page appears, using the injected sound
 * player. Later appearances of the same page instance stay silent.
 */
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Views.Base;

using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    public partial class AllLessonEntriesCompletedPage : PrismPageBase
    {
        private readonly IAppSoundPlayer _appSoundPlayer;
        /// <summary>
        /// Set on first appearance and never cleared, so the sound plays at most once per page
        /// instance.
        /// </summary>
        private bool _isAlreadyPlayAnimation;

        /// <summary>
        /// The name the page is registered and navigated under.
        /// </summary>
        public static string CreateTypeName() => nameof(AllLessonEntriesCompletedPage);

        public AllLessonEntriesCompletedPage(IAppSoundPlayer appSoundPlayer)
            : base(NLog.LogManager.GetCurrentClassLogger())
        {
            _appSoundPlayer = appSoundPlayer;

            InitializeComponent();
        }

        protected override async void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            if (_isAlreadyPlayAnimation)
            {
                return;
            }

            // Set before the awaits, so an appearance that happens while playback is still pending
            // also returns early.
            _isAlreadyPlayAnimation = true;

            // The audio session is activated before playback starts.
            await _appSoundPlayer.ActivateAudioSessionAsync().ConfigureAwait(false);
            await _appSoundPlayer
                .PlayAsync("lesson_completed", true)
                .ConfigureAwait(false);
        }
    }
}
