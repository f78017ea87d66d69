/*
 * Gathers colors, texts, font icons, font reading, stream loading, audio, notes, microphone, cache
 * and campaign path properties behind one interface, so a component takes a single dependency.
 */
using Akavache;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.CanvasComponents.Resources
{
    public interface ISkResources
    {
        ISkColors SkColors { get; }

        ILocalizedTexts Texts { get; }

        IFontIcons FontIcons { get; }

        ISKFontReader SkFontReader { get; }

        IStreamResourceLoader StreamResourceLoader { get; }

        IAudioPlayerProvider AudioPlayerProvider { get; }

        INotePlayerProvider NotePlayerProvider { get; }

        IMicrophoneInterface MicrophoneInterface { get; }

        /// <summary>
        /// An Akavache IBlobCache, exposed under this name.
        /// </summary>
        IBlobCache AkavacheLocalMachine { get; }

        ICampaignPathProperties CampaignPathProperties { get; }
    }
}
