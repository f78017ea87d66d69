/*
 * Supplies a new SoundPlayerDroid each time InternalCreate is called.
 */
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.Audio.SoundPlayer;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    public class SoundPlayerProviderDroid : SoundPlayerProviderBase
    {
        protected override ISoundPlayer InternalCreate()
        {
            return new SoundPlayerDroid();
        }

    }
}
