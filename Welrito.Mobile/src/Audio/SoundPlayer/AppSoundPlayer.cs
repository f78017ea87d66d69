/*
 * Wraps one ISoundPlayer that is created through the provider for every known audio file name, at
 * full volume and without looping. Creation runs on a background task that is stored so
 * ActivateAudioSessionAsync can wait for it. PlayAsync and Stop do not wait, and do nothing while
 * the player is null, whether creation is still pending or returned no player.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    public class AppSoundPlayer : InitializeRequiredServicesAsync, IAppSoundPlayer
    {
        private readonly ISoundPlayerProvider _soundPlayerProvider;
        private ISoundPlayer _soundPlayer;
        private Task _initTask;

        public AppSoundPlayer(
            ISoundPlayerProvider soundPlayerProvider) : base()
        {
            _soundPlayerProvider = soundPlayerProvider;
        }

        protected override Task InternalInitializeAsync()
        {
            _initTask = Task.Run(async () =>
            {
                // Skips creation if a player already exists, so a repeated initialization keeps
                // the first player.
                if (_soundPlayer != null) return;

                _soundPlayer = await _soundPlayerProvider.CreateAsync(AudioFileName.AllAudioFileNames, volume: 1f, loop: false).ConfigureAwait(true);
            });

            return _initTask;
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public async Task ActivateAudioSessionAsync()
        {
            EnsureInitialized();

            // _initTask is set only by InternalInitializeAsync, so null here means that method has
            // not run; the call logs an error and returns without activating anything.
            if (_initTask == null)
            {
                Logger.Error(new SoundPlayerInitException("Initialize task for sound player is null"), "Initialize task for sound player is null");
                return;
            }

            await _initTask.ConfigureAwait(true);

            _soundPlayer?.ActivateAudioSession();
        }

        public Task PlayAsync(string fileName, bool activatePlaybackAudioSession)
        {
            EnsureInitialized();
            // Returns a completed task when there is no player, so callers can always await the
            // result.
            return _soundPlayer?.PlayAsync(fileName, activatePlaybackAudioSession) ?? Task.CompletedTask;
        }

        public void Stop(string fileName)
        {
            EnsureInitialized();
            _soundPlayer?.Stop(fileName);
        }
    }
}
