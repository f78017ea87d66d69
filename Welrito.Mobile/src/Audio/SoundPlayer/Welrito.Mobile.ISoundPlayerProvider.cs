using System.Threading.Tasks;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    public interface IAppSoundPlayer
    {
        Task InitializeAsync();

        /// <summary>
        /// Allows to setup audio sessions on platforms, that need this. Usually it can be done safely
        /// after the first playback occured.
        /// </summary>
        Task ActivateAudioSessionAsync();

        /// <summary>
        /// The flag sets whether the playback audio session is activated as part of this call.
        /// </summary>
        Task PlayAsync(string fileName, bool activatePlaybackAudioSession);

        void Stop(string fileName);
    }

    /// <summary>
    /// Provides an ISoundPlayer. However it also abstracts away the inner workings of sound playback on platforms, e.g. under the hood it might
    /// use both SoundPool and MediaPlayer on android.
    /// </summary>
    public interface ISoundPlayerProvider
    {
        /// <summary>
        /// Takes the same inputs as ISoundPlayer.InitializeAsync, with one volume and one loop flag
        /// shared by all files.
        /// </summary>
        Task<ISoundPlayer> CreateAsync(string[] fileNames, float volume, bool loop);
    }
}
