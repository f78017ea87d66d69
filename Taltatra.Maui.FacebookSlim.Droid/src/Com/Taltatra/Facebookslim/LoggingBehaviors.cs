/*
 * Mirrors a Java class that holds logging category names as string constants, and supplies the JNI
 * plumbing needed to wrap its Java instances. Each managed constant carries the same text as the
 * Java field it registers, so passing it to Java yields an identical string. Because the values
 * are const, they are copied into callers at build time. The class handle and peer members are
 * resolved through one static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']"
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/LoggingBehaviors", DoNotGenerateAcw=true)]
	public partial class LoggingBehaviors : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='APP_EVENTS']"
		[Register ("APP_EVENTS")]
		public const string AppEvents = (string) (string) "APP_EVENTS";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='CACHE']"
		[Register ("CACHE")]
		public const string Cache = (string) (string) "CACHE";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='DEVELOPER_ERRORS']"
		[Register ("DEVELOPER_ERRORS")]
		public const string DeveloperErrors = (string) (string) "DEVELOPER_ERRORS";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='GRAPH_API_DEBUG_INFO']"
		[Register ("GRAPH_API_DEBUG_INFO")]
		public const string GraphApiDebugInfo = (string) (string) "GRAPH_API_DEBUG_INFO";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='GRAPH_API_DEBUG_WARNING']"
		[Register ("GRAPH_API_DEBUG_WARNING")]
		public const string GraphApiDebugWarning = (string) (string) "GRAPH_API_DEBUG_WARNING";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='INCLUDE_ACCESS_TOKENS']"
		[Register ("INCLUDE_ACCESS_TOKENS")]
		public const string IncludeAccessTokens = (string) (string) "INCLUDE_ACCESS_TOKENS";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='INCLUDE_RAW_RESPONSES']"
		[Register ("INCLUDE_RAW_RESPONSES")]
		public const string IncludeRawResponses = (string) (string) "INCLUDE_RAW_RESPONSES";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoggingBehaviors']/field[@name='REQUESTS']"
		[Register ("REQUESTS")]
		public const string Requests = (string) (string) "REQUESTS";

		/// <summary>
		/// Returns the JNI class handle that _members resolves from the Java class name. The `new`
		/// modifier hides the base member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Ties the Java class name com/taltatra/facebookslim/LoggingBehaviors to this managed
		/// type. Every class handle and member lookup below reads from this single static instance.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/xamarin/xamarin-android/issues/8613")]
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/LoggingBehaviors", typeof (LoggingBehaviors));

		/// <summary>
		/// Returns the shared _members, so the base class routes field and method lookups through
		/// this type's table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both the threshold class and the threshold type come from _members, so they always
		/// describe this Java class and this managed type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object from its JNI handle, and transfer says whether the new
		/// wrapper owns that reference. Being protected, it cannot be called directly from ordinary
		/// managed code outside subclasses.
		/// </summary>
		protected LoggingBehaviors (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
