using Welrito.Mobile.Services.Share;
#if ANDROID
using Android.Content;
#elif IOS
using Welrito.Mobile.Impl.Platform;
using UIKit;
#endif
namespace Welrito.Mobile.Impl.Platform;

public class ShareService : IShareService
{
	#region Implementation

	#endregion
}
