/*
 * Message-only exception that SoundPlayerDroid logs when asked to play a name with no loaded
 * sample.
 */
using Welrito.Common;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    public class SoundResourceNotFoundException : MessageOnlyException
    {
        public SoundResourceNotFoundException(string errorMsg) : base(errorMsg)
        { }
    }
}
