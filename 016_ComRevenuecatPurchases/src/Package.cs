using System;
using System.Text;
using Android.Runtime;
using Java.Interop;
using Com.Revenuecat.Purchases.Models;
using Com.Revenuecat.Purchases;

namespace Com.Revenuecat.Purchases
{
    /// <summary>
    /// Managed peer for the Java class com/revenuecat/purchases/Package. Each member forwards to
    /// the Java object behind Handle through the JNI member table in _members, so the managed
    /// instance holds no data of its own. DoNotGenerateAcw means no Java callable wrapper is
    /// produced, since the Java type already exists.
    /// </summary>
    [Register("com/revenuecat/purchases/Package", DoNotGenerateAcw = true)]
    public sealed class Package : Java.Lang.Object
    {
        /// <summary>
        /// Shared per-type JNI lookup table. The "name.signature" strings below are resolved to
        /// method IDs through it, and the Java class reference it holds backs class_ref and
        /// ThresholdClass.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Package", typeof (Package));

        /// <summary>
        /// Raw JNI handle of the Java class; new hides the base class member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Creates a Java Package with the four-argument constructor and attaches it to this
        /// managed peer.
        /// </summary>
        [Register (".ctor", "(Ljava/lang/String;Lcom/revenuecat/purchases/PackageType;Lcom/revenuecat/purchases/models/StoreProduct;Ljava/lang/String;)V", "")]
        public unsafe Package (string identifier, Com.Revenuecat.Purchases.PackageType packageType, Com.Revenuecat.Purchases.Models.IStoreProduct product, string offering) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle is already set when the runtime builds this peer around an existing Java
            // object. In that case no second Java object must be created.
            if (Handle != IntPtr.Zero)
                return;

            // Converts both C# strings into JNI local references. The finally block deletes them
            // after the call, so repeated construction does not fill the local reference table.
            var native_identifier = JNIEnv.NewString (identifier);
            var native_offering = JNIEnv.NewString (offering);
            try {
                var __args = stackalloc JniArgumentValue[4];
                __args [0] = new JniArgumentValue (native_identifier);
                // A null packageType or product is passed as a null JNI reference. A non-null
                // value is cast to Java.Lang.Object to read its handle.
                __args [1] = new JniArgumentValue (packageType == null ? IntPtr.Zero : ((Java.Lang.Object) packageType).Handle);
                __args [2] = new JniArgumentValue (product == null ? IntPtr.Zero : ((Java.Lang.Object) product).Handle);
                __args [3] = new JniArgumentValue (native_offering);
                // StartCreateInstance allocates the Java object for GetType(), so a managed
                // subclass gets its own Java type. The handle must be set before
                // FinishCreateInstance runs the Java constructor against this peer.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Lcom/revenuecat/purchases/PackageType;Lcom/revenuecat/purchases/models/StoreProduct;Ljava/lang/String;)V", GetType (), __args);
                // TransferLocalRef hands the local reference to the peer, which replaces it with
                // the handle it keeps.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Lcom/revenuecat/purchases/PackageType;Lcom/revenuecat/purchases/models/StoreProduct;Ljava/lang/String;)V", this, __args);

            } finally {
                JNIEnv.DeleteLocalRef (native_identifier);
                JNIEnv.DeleteLocalRef (native_offering);
                // Keeps the managed wrappers reachable until the JNI call is done, so their Java
                // objects are not released while their raw handles are still in __args.
                GC.KeepAlive (packageType);
                GC.KeepAlive (product);
            }
        }

        /// <summary>
        /// Each getter calls the Java getter non-virtually, so any override is bypassed. It then
        /// converts the returned local reference into a managed value.
        /// </summary>
        public unsafe string Identifier {
            [Register ("getIdentifier", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getIdentifier.()Ljava/lang/String;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // GetString copies the Java string into a new C# string and, because of
                // TransferLocalRef, releases the local reference.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string Offering {
            [Register ("getOffering", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getOffering.()Ljava/lang/String;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe PackageType PackageType {
            [Register ("getPackageType", "()Lcom/revenuecat/purchases/PackageType;", "")]
            get {
                const string __id = "getPackageType.()Lcom/revenuecat/purchases/PackageType;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // GetObject returns a managed peer for the handle, reusing an existing wrapper or
                // creating one, and takes ownership of the local reference.
                return Java.Lang.Object.GetObject<Com.Revenuecat.Purchases.PackageType>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe IStoreProduct Product {
            [Register ("getProduct", "()Lcom/revenuecat/purchases/models/StoreProduct;", "")]
            get {
                const string __id = "getProduct.()Lcom/revenuecat/purchases/models/StoreProduct;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Product is typed as the interface IStoreProduct, so GetObject wraps the returned
                // Java StoreProduct in that interface.
                return Java.Lang.Object.GetObject<Com.Revenuecat.Purchases.Models.IStoreProduct>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Component1 to Component4 invoke the Java componentN methods. Their return types follow
        /// the constructor's argument order: String, PackageType, StoreProduct, String.
        /// </summary>
        [Register ("component1", "()Ljava/lang/String;", "")]
        public unsafe string Component1 ()
        {
            const string __id = "component1.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("component2", "()Lcom/revenuecat/purchases/PackageType;", "")]
        public unsafe PackageType Component2 ()
        {
            const string __id = "component2.()Lcom/revenuecat/purchases/PackageType;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return Java.Lang.Object.GetObject<Com.Revenuecat.Purchases.PackageType>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("component3", "()Lcom/revenuecat/purchases/models/StoreProduct;", "")]
        public unsafe IStoreProduct Component3 ()
        {
            const string __id = "component3.()Lcom/revenuecat/purchases/models/StoreProduct;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return Java.Lang.Object.GetObject<Com.Revenuecat.Purchases.Models.IStoreProduct>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("component4", "()Ljava/lang/String;", "")]
        public unsafe string Component4 ()
        {
            const string __id = "component4.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Copy invokes the Java copy method on this object with four new values and wraps the
        /// returned Java Package as a managed peer. The arguments are marshalled exactly as in the
        /// constructor.
        /// </summary>
        [Register ("copy", "(Ljava/lang/String;Lcom/revenuecat/purchases/PackageType;Lcom/revenuecat/purchases/models/StoreProduct;Ljava/lang/String;)Lcom/revenuecat/purchases/Package;", "")]
        public unsafe Com.Revenuecat.Purchases.Package Copy (string identifier, Com.Revenuecat.Purchases.PackageType packageType, Com.Revenuecat.Purchases.Models.IStoreProduct product, string offering)
        {
            const string __id = "copy.(Ljava/lang/String;Lcom/revenuecat/purchases/PackageType;Lcom/revenuecat/purchases/models/StoreProduct;Ljava/lang/String;)Lcom/revenuecat/purchases/Package;";

            var native_identifier = JNIEnv.NewString (identifier);
            var native_offering = JNIEnv.NewString (offering);
            try {
                var __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (native_identifier);
                __args [1] = new JniArgumentValue (packageType == null ? IntPtr.Zero : ((Java.Lang.Object) packageType).Handle);
                __args [2] = new JniArgumentValue (product == null ? IntPtr.Zero : ((Java.Lang.Object) product).Handle);
                __args [3] = new JniArgumentValue (native_offering);
                // The stack-allocated arguments need to stay valid only for the duration of this
                // call.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return Java.Lang.Object.GetObject<Com.Revenuecat.Purchases.Package>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Both local string references are deleted on success and on an exception, since
                // the finally block runs on both paths.
                JNIEnv.DeleteLocalRef (native_identifier);
                JNIEnv.DeleteLocalRef (native_offering);
                GC.KeepAlive (packageType);
                GC.KeepAlive (product);
            }
        }

    }
}
