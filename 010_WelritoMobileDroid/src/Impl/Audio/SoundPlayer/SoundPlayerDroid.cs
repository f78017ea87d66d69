using System.Collections.Generic;
using Android.Media;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Audio.SoundPlayer;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    /// <summary>
    /// Plays named sound effects through SoundPool, at most one stream per file name.
    /// </summary>
    public class SoundPlayerDroid : SoundPlayerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Dictionary<string, int> _sampleIds = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _streamIds = new Dictionary<string, int>();
        private float _volume;
        private bool _loop;
        private SoundPool _soundPool;
        
        protected override void InternalPlay(string fileName)
        {
            if (_sampleIds.TryGetValue(fileName, out var sampleId))
            {
                // Stops a running instance of the same file first, so effects do not overlap.
                InternalStop(fileName);

                // With loop set, SoundPool's loop count of 1 plays the sound twice, not endlessly.
                _streamIds[fileName] = _soundPool.Play(sampleId, _volume, _volume, 1, _loop ? 1 : 0, 1.0f);
            }
            else      
            {
                var msg = "no resourceId found for " +  fileName;

                Logger.Error(new SoundResourceNotFoundException(msg), msg);
            }
        }

        /// <summary>
        /// Unknown names are ignored. Ids of stopped streams stay in the map, and stopping them
        /// again does nothing.
        /// </summary>
        protected override void InternalStop(string fileName)
        {
            if (_streamIds.TryGetValue(fileName, out var streamId))
            {
                _soundPool?.Stop(streamId);
            }
        }

        protected override void InternalActivateAudioSession()
        { }
    }
}
