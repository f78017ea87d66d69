/*
 * Bundles the drawing resources a canvas component needs. Colours, texts, icons and campaign path
 * properties are created with each SKResources instance. The font reader, stream loader, audio and
 * note players and microphone interface are resolved from the Prism container on first read and
 * kept in their fields after that.
 */
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class SKResources : ISKResources
    {
        private ISKFontReader _skFontReader;

        /// <summary>
        /// The ?? caches only a non-null result, so if the container returns null the field stays
        /// null and the next read resolves again.
        /// </summary>
        public ISKFontReader SKFontReader =>
            _skFontReader ?? (_skFontReader = Resolve<ISKFontReader>());

        private IStreamResourceLoader _streamResourceLoader;

        public IStreamResourceLoader StreamResourceLoader =>
            _streamResourceLoader ?? (_streamResourceLoader = Resolve<IStreamResourceLoader>());

        public ISKColors SKColors { get; } = new SKColors();

        public ILocalizedTexts Texts { get; } = new LocalizedTexts();

        public IFontIcons FontIcons { get; } = new FontIcons();

        public ICampaignPathProperties CampaignPathProperties { get; } = new CampaignPathProperties();

        private IAudioPlayerProvider _audioPlayerProvider;
        public IAudioPlayerProvider AudioPlayerProvider =>
            _audioPlayerProvider ?? (_audioPlayerProvider = Resolve<IAudioPlayerProvider>());

        private INotePlayerProvider _notePlayerProvider;
        public INotePlayerProvider NotePlayerProvider =>
            _notePlayerProvider ?? (_notePlayerProvider = Resolve<INotePlayerProvider>());

        private IMicrophoneInterface _microphoneInterface;
        public IMicrophoneInterface MicrophoneInterface =>
            _microphoneInterface ?? (_microphoneInterface = Resolve<IMicrophoneInterface>());

        private static T Resolve<T>() where T : class => App.ResolvePrismService<T>();
    }
}
