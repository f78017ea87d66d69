/*
 * Template for platform sound players: most public methods wrap an abstract Internal hook in
 * try/catch and log failures instead of throwing. InitializeAsync checks the volume, remembers the
 * file list for StopAll and sets IsInitialized from the hook's result. PlayAsync runs on a pool
 * thread, checks initialization, stops that file, optionally activates the audio session, then
 * plays. Dispose stops all known files before releasing platform resources.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    public abstract class SoundPlayerBase : EnsureInitializedService, ISoundPlayer, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Assigned by InitializeAsync before the platform hook runs, so StopAll still covers these
        /// files even if initialization then fails.
        /// </summary>
        private string[] _fileNames;

        public Task PlayAsync(string fileName, bool activatePlaybackAudioSession)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Runs inside the try, so whatever it throws is logged and the returned task
                    // still completes normally.
                    EnsureInitialized();
                    // The file is stopped before it is played again; Stop logs its own errors, so
                    // a failed stop does not prevent the play.
                    Stop(fileName);

                    if (activatePlaybackAudioSession)
                    {
                        ActivateAudioSession();
                    }

                    InternalPlay(fileName);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Something went wrong playing sound");
                }
            });
        }

        protected abstract void InternalPlay(string fileName);

        public void Stop(string fileName)
        {
            try
            {
                InternalStop(fileName);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong stopping sound player");
            }
        }

        public void StopAll()
        {
            try
            {
                // No file list was recorded, so there is nothing to stop.
                if (_fileNames == null || _fileNames.Length == 0)
                    return;

                foreach (var fileName in _fileNames)
                {
                    // Each Stop catches its own exception, so one failing file does not prevent
                    // stopping the rest.
                    Stop(fileName);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong stopping all");
            }
        }

        public void Dispose()
        {
            try
            {
                // StopAll catches its own errors, so InternalDispose still runs after a failed
                // stop.
                StopAll();
                InternalDispose();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong disposing sound player");
            }
        }

        public async Task<bool> InitializeAsync(string[] fileNames, float volume, bool loop)
        {
            try
            {
                // A volume such as 1.5 throws here and is caught below, so the method logs and
                // returns the existing IsInitialized value unchanged.
                if (volume < 0 || volume > 1)
                {
                    throw new ArgumentException("Value must be between 0 and 1", nameof(volume));
                }

                _fileNames = fileNames;

                var isInitialized = await InternalInitializeSoundPlayerAsync(fileNames, volume, loop).ConfigureAwait(false);

                IsInitialized = isInitialized;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong preparing sound player");
            }

            return IsInitialized;
        }

        protected abstract Task<bool> InternalInitializeSoundPlayerAsync(string[] fileNames, float volume, bool loop);

        protected abstract void InternalDispose();

        protected abstract void InternalStop(string fileName);

        public void ActivateAudioSession()
        {
            // Unlike the other public members this does not catch, so platform errors reach the
            // caller; PlayAsync's own try covers its call.
            InternalActivateAudioSession();
        }

        protected abstract void InternalActivateAudioSession();
    }
}
