/*
 * Metronome player that chooses a bundled raw audio file by tempo and meter, then prepares a
 * MediaPlayer to play it at a speed derived from the bpm. Any failure during setup is logged and
 * leaves PlayerReady false instead of throwing.
 */
using System;
using System.Text;
using Android.Media;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class MetronomePlayerDroid : AudioPlayerBaseDroid
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MetronomePlayerDroid(int bpm, int beatsPerMeasure, float relativePlaybackVolume) 
            : base(GetPlaybackRateFromBpm(bpm), relativePlaybackVolume)
        {
            try
            {
                // The URI takes the form metronome_<64bpm|128bpm>_<pattern>. For example, 4 beats
                // with UseSlowMetronomeFile true gives raw/metronome_64bpm_4beats.
                var uri = new StringBuilder("android.resource://" + Android.App.Application.Context.PackageName +
                                            "/raw/metronome_" +
                                            (UseSlowMetronomeFile(bpm) ? "64bpm_" : "128bpm_"));

                // Meters of 3, 6 and 9 share the 3-beat file. Any count other than 2, 3, 4, 6 or
                // 9, such as 5 or 7, uses the general file.
                switch (beatsPerMeasure)
                {
                    case 2:
                        uri.Append("2beats");
                        break;
                    case 3:
                    case 6:
                    case 9:
                        uri.Append("3beats");
                        break;
                    case 4:
                        uri.Append("4beats");
                        break;
                    default:
                        uri.Append("general");
                        break;
                }

                AudioPlayer = new MediaPlayer();
                // Reset puts the new player in the idle state, where SetDataSource is allowed.
                AudioPlayer.Reset();

                AudioPlayer.SetDataSource(Android.App.Application.Context, Android.Net.Uri.Parse(uri.ToString()));

                var playbackParams = AudioPlayer.PlaybackParams;
                playbackParams.SetSpeed(PlaybackRate);
                AudioPlayer.PlaybackParams = playbackParams;

                AudioPlayer.Prepare();
                AudioPlayer.SetVolume(PlaybackVolume, PlaybackVolume);

                // Preheating runs before PlayerReady is set, so Start refuses the player until all
                // of setup has succeeded.
                PreheatAudioPlayer();

                PlayerReady = true;

                Logger.Debug("Metronome player initialized.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while initializing metronome player.");
                PlayerReady = false;
            }
        }
    }
}
