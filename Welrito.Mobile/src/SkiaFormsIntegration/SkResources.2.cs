/*
 * Supplies canvas components with shared resources. The service properties resolve from the Prism
 * container on every read through Resolve, and the blob cache comes from AkavacheUtil. Colors,
 * texts, font icons and campaign path properties are created once per instance.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Welrito.Mobile.Caches;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Common;
using Welrito.Mobile.Mappings;
using Welrito.Mobile.Mappings.CampaignResults;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.Service.Api.Messaging;
using Welrito.LiveFeedback.Lib.Api;
using Akavache;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class SkResources : ISkResources
    {
        public ISKFontReader SkFontReader => Resolve<ISKFontReader>();

        public IStreamResourceLoader StreamResourceLoader => Resolve<IStreamResourceLoader>();

        public IAudioPlayerProvider AudioPlayerProvider => Resolve<IAudioPlayerProvider>();

        public INotePlayerProvider NotePlayerProvider => Resolve<INotePlayerProvider>();

        public IMicrophoneInterface MicrophoneInterface => Resolve<IMicrophoneInterface>();

        public IBlobCache AkavacheLocalMachine => AkavacheUtil.Cache;

        /// <summary>
        /// Resolved anew each time a property is read; nothing is cached here, so the result
        /// depends on the container's registration.
        /// </summary>
        private static T Resolve<T>() where T : class => App.ResolvePrismService<T>();

        public ISkColors SkColors { get; } = new SkColors();

        public ILocalizedTexts Texts { get; } = new LocalizedTexts();

        public IFontIcons FontIcons { get; } = new FontIcons();

        public ICampaignPathProperties CampaignPathProperties { get; } = new CampaignPathProperties();
    }
}
