/*
 * Creates a platform sound player through InternalCreate, initializes it with the given files,
 * volume and loop flag, and returns it only when initialization reports success. A failed
 * initialization logs a warning and any exception logs an error; both cases return null, so
 * callers must handle a missing player.
 */
using System;
using System.Threading.Tasks;
using NLog;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    public abstract class SoundPlayerProviderBase : ISoundPlayerProvider
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public async Task<ISoundPlayer> CreateAsync(string[] fileNames, float volume, bool loop)
        {
            try
            {
                var soundPlayer = InternalCreate();
                var isSuccess = await soundPlayer.InitializeAsync(fileNames, volume, loop).ConfigureAwait(false);

                if (isSuccess) return soundPlayer;

                Logger.Warn(new SoundPlayerInitException("Failed to initialize soundplayer"), "Failed to initialize soundplayer");
                return null;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong creating sound player");
                return null;
            }
        }

        protected abstract ISoundPlayer InternalCreate();
    }
}
