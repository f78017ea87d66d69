/*
 * Exception carrying only a message, logged when sound-player creation or initialization fails.
 */
using Welrito.Common;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    public class SoundPlayerInitException : MessageOnlyException
    {
        public SoundPlayerInitException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
