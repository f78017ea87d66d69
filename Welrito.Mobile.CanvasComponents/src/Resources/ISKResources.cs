/*
 * Groups the colors, texts, font icons, font reader, stream loader, audio and note players,
 * microphone and campaign path properties behind one interface.
 */
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.CanvasComponents.Resources {
    public interface ISKResources {
        public ISKColors SKColors { get; }
        public ILocalizedTexts Texts { get; }
        public IFontIcons FontIcons { get; }
        /// <summary>
        /// A consumer can take this single object in place of nine separate dependencies.
        /// </summary>
        public ISKFontReader SKFontReader { get; }
        public IStreamResourceLoader StreamResourceLoader { get; }
        public IAudioPlayerProvider AudioPlayerProvider { get; }
        public INotePlayerProvider NotePlayerProvider { get; }
        public IMicrophoneInterface MicrophoneInterface { get; }
        public ICampaignPathProperties CampaignPathProperties { get; }
    }
}
