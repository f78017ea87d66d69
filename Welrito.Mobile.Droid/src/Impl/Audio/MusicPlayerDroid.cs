/*
 * Music player for audio held in memory. The byte array is wrapped in a MemoryStream and given to
 * MediaPlayer through StreamMediaDataSource, then the player is prepared with the given speed and
 * volume.
 */
using System;
using System.IO;
using Android.Media;
using NLog;
using Welrito.Mobile.Droid.Impl.Audio;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class MusicPlayerDroid : AudioPlayerBaseDroid
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MusicPlayerDroid(float playbackRate, float relativePlaybackVolume, byte[] data) 
            : base(playbackRate, relativePlaybackVolume)
        {
            try
            {
                AudioPlayer = new MediaPlayer();
                AudioPlayer.Reset();

                // MediaPlayer reads this stream by position through the data source's ReadAt.
                AudioPlayer.SetDataSource(new StreamMediaDataSource(new MemoryStream(data)));

                var playbackParams = AudioPlayer.PlaybackParams;
                playbackParams.SetSpeed(PlaybackRate);
                AudioPlayer.PlaybackParams = playbackParams;

                AudioPlayer.Prepare();
                AudioPlayer.SetVolume(PlaybackVolume, PlaybackVolume);

                PreheatAudioPlayer();

                PlayerReady = true;

                Logger.Debug("Music player initialized.");
            }
            catch (System.Exception ex)
            {
                // A null byte array makes the MemoryStream constructor throw, which lands here and
                // leaves PlayerReady false.
                Logger.Error(ex, "Error while initializing music player.");
                PlayerReady = false;
            }
        }
    }
}
