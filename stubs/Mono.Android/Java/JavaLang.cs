// Stand-in for Mono.Android's Java.Lang types: Object (managed peers registered in the in-process
// handle table), Enum, Throwable/Exception and the boxed types our code touches.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        private IntPtr _handle;
        private bool _disposed;

        public Object()
        {
            // Makes a handle-table entry named after the most derived type's JNI name and calls no
            // Java constructor, unlike Mono.Android, whose default constructor creates the Java
            // instance through JniPeerMembers.
            if (_handle == IntPtr.Zero)
            {
                SetHandle(JniHandleTable.NewObject(JavaTypeMap.GetJniName(GetType())), JniHandleOwnership.TransferLocalRef);
            }
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().FullName);
                }

                return _handle;
            }
        }

        public virtual JniPeerMembers JniPeerMembers => _members;

        public JniObjectReference PeerReference => new JniObjectReference(_handle);

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => _members.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            _handle = value;
            if (value != IntPtr.Zero && transfer != JniHandleOwnership.DoNotRegister)
            {
                JniHandleTable.RegisterPeer(value, this, JavaTypeMap.GetJniName(GetType()));
            }
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return (T)GetObject(handle, transfer, typeof(T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        /// <summary>The peer registered for a handle, else a new peer of the most derived known
        /// type (the invoker for interfaces and abstract classes).</summary>
        public static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            type = type ?? typeof(Object);
            var entry = JniHandleTable.Get(handle);
            if (entry?.Peer is IJavaObject peer && type.IsInstanceOfType(peer))
            {
                return peer;
            }

            var mapped = entry == null ? null : TypeManager.Lookup(entry.JniClass);
            var target = mapped != null && type.IsAssignableFrom(mapped) ? mapped : type;
            var activation = JavaTypeMap.GetActivationType(target) ?? JavaTypeMap.GetActivationType(type);
            if (activation == null)
            {
                throw new NotSupportedException($"Unable to activate instance of type {type} from native handle 0x{handle.ToInt64():x}");
            }

            var ctor = activation.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor == null)
            {
                throw new NotSupportedException($"Unable to activate instance of type {activation} from native handle 0x{handle.ToInt64():x}: no (IntPtr, JniHandleOwnership) constructor");
            }

            // The transfer argument is ignored and the peer is always built with DoNotTransfer, so
            // no reference is released; Mono.Android deletes a transferred local reference once
            // the peer holds its own.
            return (IJavaObject)ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only removes the peer from the handle table and keeps _handle, so PeerReference and
        /// ToString still use it afterwards; Mono.Android also releases the JNI reference and
        /// clears the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && _handle != IntPtr.Zero)
            {
                JniHandleTable.UnregisterPeer(_handle, this);
            }

            _disposed = true;
        }

        /// <summary>
        /// Reads a "name" field stored on the handle, or else gives the type name, "@" and the
        /// handle in hex (Java.Lang.Object@1f for handle 0x1F), where Mono.Android calls Java
        /// toString().
        /// </summary>
        public override string ToString()
        {
            if (_handle != IntPtr.Zero && JniHandleTable.TryGetField(_handle, "name", out var name) && name is string s)
            {
                return s;
            }

            return GetType().FullName + "@" + _handle.ToInt64().ToString("x");
        }

        /// <summary>
        /// Equality and hash codes come from the handle alone, so two peers are equal when they
        /// share a nonzero handle, rather than from Java equals() and hashCode() as in
        /// Mono.Android.
        /// </summary>
        public override bool Equals(object obj) => obj is Object other ? other._handle == _handle && _handle != IntPtr.Zero || ReferenceEquals(this, obj) : false;

        public override int GetHashCode() => _handle.GetHashCode();
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Enum", typeof(Enum));

        protected Enum(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override JniPeerMembers JniPeerMembers => _members;

        public string Name() => JniHandleTable.TryGetField(Handle, "name", out var name) ? name as string : null;

        public int Ordinal() => JniHandleTable.TryGetField(Handle, "ordinal", out var ordinal) && ordinal is int i ? i : 0;
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));
        private readonly IntPtr _handle;

        public Throwable()
            : this((string)null)
        {
        }

        public Throwable(string message)
            : base(message)
        {
            _handle = JniHandleTable.NewObject(JavaTypeMap.GetJniName(GetType()));
            JniHandleTable.RegisterPeer(_handle, this, JavaTypeMap.GetJniName(GetType()));
        }

        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
            _handle = JniHandleTable.NewObject(JavaTypeMap.GetJniName(GetType()));
            JniHandleTable.RegisterPeer(_handle, this, JavaTypeMap.GetJniName(GetType()));
        }

        protected Throwable(IntPtr javaReference, JniHandleOwnership transfer)
            : base(JniHandleTable.TryGetField(javaReference, "message", out var m) ? m as string : null)
        {
            _handle = javaReference;
            JniHandleTable.RegisterPeer(_handle, this, JavaTypeMap.GetJniName(GetType()));
        }

        public IntPtr Handle => _handle;

        public virtual JniPeerMembers JniPeerMembers => _members;

        public JniObjectReference PeerReference => new JniObjectReference(_handle);

        public virtual Throwable Cause => InnerException as Throwable;

        public virtual string LocalizedMessage => Message;

        /// <summary>
        /// Empty here, so a Throwable stays registered in the handle table, whereas Mono.Android's
        /// Dispose releases the Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(string message, Throwable cause)
            : base(message, cause)
        {
        }

        protected Exception(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }

        protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message)
            : base(message)
        {
        }

        protected IllegalStateException(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Object
    {
        public Integer(int value)
            : base(JniHandleTable.NewObject("java/lang/Integer", value), JniHandleOwnership.TransferLocalRef)
        {
        }

        internal Integer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int IntValue() => JniHandleTable.Get(Handle)?.Value is int i ? i : 0;

        public override string ToString() => IntValue().ToString();
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object
    {
        public String(string value)
            : base(JniHandleTable.NewObject("java/lang/String", value), JniHandleOwnership.TransferLocalRef)
        {
        }

        internal String(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override string ToString() => JniHandleTable.Get(Handle)?.Value as string;
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }
}

namespace Java.IO
{
    using Android.Runtime;

    [Register("java/io/Closeable", "", "Java.IO.ICloseableInvoker")]
    public interface ICloseable : IJavaObject, IDisposable
    {
        void Close();
    }

    [Register("java/io/IOException", DoNotGenerateAcw = true)]
    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message)
            : base(message)
        {
        }
    }
}

namespace Android.Runtime
{
    /// <summary>JavaCast: the same Java object seen as another bound type.</summary>
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            if (instance == null)
            {
                return null;
            }

            if (instance is TResult result)
            {
                return result;
            }

            return Java.Lang.Object.GetObject<TResult>(instance.Handle, JniHandleOwnership.DoNotTransfer);
        }
    }
}
