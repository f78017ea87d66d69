/*
 * Prebeat player that prepares a MediaPlayer for one of two bundled count-in files, chosen by
 * tempo, and plays it at a speed derived from the bpm. Setup failures are logged and leave
 * PlayerReady false.
 */
using System;
using Android.Media;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class PrebeatPlayerDroid : AudioPlayerBaseDroid
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public PrebeatPlayerDroid(int bpm, float relativePlaybackVolume) 
            : base(GetPlaybackRateFromBpm(bpm), relativePlaybackVolume)
        {
            try
            {
                // When UseSlowMetronomeFile(bpm) is true the URI ends in raw/prebeats_64bpm,
                // otherwise in raw/prebeats_128bpm. This is the same slow/fast split the metronome
                // player uses.
                var uri = "android.resource://" + Android.App.Application.Context.PackageName +
                          "/raw/prebeats_" + (UseSlowMetronomeFile(bpm) ? "64bpm" : "128bpm");

                AudioPlayer = new MediaPlayer();
                AudioPlayer.Reset();

                AudioPlayer.SetDataSource(Android.App.Application.Context, Android.Net.Uri.Parse(uri));

                var playbackParams = AudioPlayer.PlaybackParams;
                playbackParams.SetSpeed(PlaybackRate);
                AudioPlayer.PlaybackParams = playbackParams;

                AudioPlayer.Prepare();
                AudioPlayer.SetVolume(PlaybackVolume, PlaybackVolume);

                // Preheated before PlayerReady is set, like the other MediaPlayer players.
                PreheatAudioPlayer();

                PlayerReady = true;

                Logger.Debug("Prebeat player initialized.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while initializing prebeat player.");
                PlayerReady = false;
            }
        }
    }
}
