using Plugin.StoreReview.Abstractions;
using Prism.Services;
using Welrito.Mobile.Services.BillingService;
using Welrito.Mobile.Services.DialogService;
using Welrito.Mobile.Utils.CustomCast;
#if ANDROID
using Plugin.StoreReview;
#elif IOS
using Plugin.StoreReview;
#endif

namespace Welrito.Mobile.Services.AbstractionLayerService;

public partial class ExtendedPlatformHelpers : IExtendedPlatformHelpers
{
}
