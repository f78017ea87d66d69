using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Peer members and activation constructor of the CacheFetchPolicy enum binding.
	public sealed partial class CacheFetchPolicy {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/CacheFetchPolicy", typeof (CacheFetchPolicy));

		internal CacheFetchPolicy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Peer members and activation constructor of the LogLevel enum binding.
	public sealed partial class LogLevel {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/LogLevel", typeof (LogLevel));

		internal LogLevel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
