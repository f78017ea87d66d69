/*
 * Message-only exception that SoundPlayerDroid throws when building its SoundPool yields null.
 */
using Welrito.Common;

namespace Welrito.Mobile.Droid.Impl.Audio.SoundPlayer
{
    public class SoundPoolInitException : MessageOnlyException
    {
        public SoundPoolInitException(string message) : base(message)
        { }
    }
}
