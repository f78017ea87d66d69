/*
 * Message-only exception that SoundPlayerDroid logs for a sound it could not load.
 */
using Welrito.Common;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    public class SoundLoadException : MessageOnlyException
    {
        public SoundLoadException(string errorMsg) : base(errorMsg)
        { }
    }
}
