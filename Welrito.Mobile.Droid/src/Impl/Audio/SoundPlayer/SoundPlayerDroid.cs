/*
 * SoundPool-backed player for short sounds named by their raw resource names. Initialization fills
 * _sampleIds and fixes the volume and loop flag for all later plays. InternalPlay stops a name's
 * previous stream, plays the name again and records the new stream in _streamIds, and InternalStop
 * stops that stream. InternalDispose releases the pool and clears both maps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Audio.SoundPlayer;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    public class SoundPlayerDroid : SoundPlayerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps a resource name to its SoundPool sample id. Only names that loaded have an entry.
        /// </summary>
        private readonly Dictionary<string, int> _sampleIds = new Dictionary<string, int>();
        /// <summary>
        /// Maps a resource name to the stream id of its latest play. Entries stay after the stream
        /// ends.
        /// </summary>
        private readonly Dictionary<string, int> _streamIds = new Dictionary<string, int>();
        private float _volume;
        private bool _loop;
        private SoundPool _soundPool;
        
        /// <summary>
        /// Loads each name from the raw resources into one SoundPool; a name without a resource is
        /// logged and left out, so playing it later logs SoundResourceNotFoundException.
        /// </summary>
        protected override Task<bool> InternalInitializeSoundPlayerAsync(string[] fileNames, float volume, bool loop)
        {
            _volume = volume;
            _loop = loop;

            var audioAttributes = new AudioAttributes.Builder()
                .SetUsage(AudioUsageKind.Game)
                .SetContentType(AudioContentType.Sonification)
                .Build();
            // At least one stream is allowed even for an empty name list, because SoundPool
            // requires a positive maximum.
            _soundPool = new SoundPool.Builder()
                .SetMaxStreams(Math.Max(1, fileNames.Length))
                .SetAudioAttributes(audioAttributes)
                .Build() ?? throw new SoundPoolInitException("SoundPool could not be created");

            var context = Application.Context;
            foreach (var fileName in fileNames)
            {
                int resourceId = context.Resources.GetIdentifier(fileName, "raw", context.PackageName);
                // GetIdentifier yields 0 for an unknown name and Load returns 0 on failure, so a
                // sampleId of 0 covers both cases.
                int sampleId = resourceId == 0 ? 0 : _soundPool.Load(context, resourceId, 1);
                if (sampleId == 0)
                {
                    var msg = "could not load sound " + fileName;
                    Logger.Error(new SoundLoadException(msg), msg);
                    continue;
                }

                _sampleIds[fileName] = sampleId;
            }

            // Reports true even when some sounds were skipped.
            return Task.FromResult(true);
        }

        protected override void InternalDispose()
        {
            _soundPool?.Release();
            _soundPool = null;
            _sampleIds.Clear();
            _streamIds.Clear();
        }

        protected override void InternalPlay(string fileName)
        {
            if (_sampleIds.TryGetValue(fileName, out var sampleId))
            {
                // Stopping the previous stream first means a name never overlaps with itself.
                InternalStop(fileName);

                // In SoundPool, a loop value of 1 repeats the sound once, so it plays twice in
                // all, while 0 plays it once. The volume applies to both channels.
                _streamIds[fileName] = _soundPool.Play(sampleId, _volume, _volume, 1, _loop ? 1 : 0, 1.0f);
            }
            else      
            {
                var msg = "no resourceId found for " +  fileName;

                Logger.Error(new SoundResourceNotFoundException(msg), msg);
            }
        }

        protected override void InternalStop(string fileName)
        {
            if (_streamIds.TryGetValue(fileName, out var streamId))
            {
                // After InternalDispose the map is empty and the pool is null, so this does
                // nothing.
                _soundPool?.Stop(streamId);
            }
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        protected override void InternalActivateAudioSession()
        { }
    }
}
