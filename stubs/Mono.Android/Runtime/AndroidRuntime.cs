// Stand-in for Mono.Android's Android.Runtime namespace: the attributes, JNIEnv, JValue and
// collection wrappers the generated bindings call, backed by the in-process handle table.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor
        | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }

        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
        }

        /// <summary>
        /// isInterface is dropped here; Mono.Android passes it on to JniPeerMembers.
        /// </summary>
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface)
            : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public struct JValue
    {
        internal JniArgumentValue Value;

        public JValue(bool value) { Value = new JniArgumentValue(value); }
        public JValue(int value) { Value = new JniArgumentValue(value); }
        public JValue(long value) { Value = new JniArgumentValue(value); }
        public JValue(float value) { Value = new JniArgumentValue(value); }
        public JValue(double value) { Value = new JniArgumentValue(value); }
        public JValue(IntPtr value) { Value = new JniArgumentValue(value); }
        public JValue(IJavaObject value) { Value = new JniArgumentValue(value?.Handle ?? IntPtr.Zero); }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged, whereas Mono.Android wraps it so that exceptions thrown
        /// in the managed callback are handled before they reach Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>Package-to-type mappings that bindings register; lookups go through them first.</summary>
    public static class TypeManager
    {
        private static readonly ConcurrentDictionary<string, Converter<string, Type>> Packages = new ConcurrentDictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            for (var i = 0; i < packages.Length && i < lookups.Length; i++)
            {
                Packages[packages[i]] = lookups[i];
            }
        }

        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            var prefix = javaType + ":";
            return mappings.FirstOrDefault(m => m.StartsWith(prefix, StringComparison.Ordinal))?.Substring(prefix.Length);
        }

        internal static Type Lookup(string jniClass)
        {
            var slash = jniClass.LastIndexOf('/');
            if (slash > 0 && Packages.TryGetValue(jniClass.Substring(0, slash), out var lookup))
            {
                var type = lookup(jniClass);
                if (type != null)
                {
                    return type;
                }
            }

            return JavaTypeMap.GetManagedType(jniClass);
        }
    }

    public static unsafe class JNIEnv
    {
        private static readonly ConcurrentDictionary<IntPtr, (string name, string signature)> Methods = new ConcurrentDictionary<IntPtr, (string, string)>();
        private static readonly ConcurrentDictionary<string, IntPtr> MethodIds = new ConcurrentDictionary<string, IntPtr>();
        private static long _nextMethodId = 0x7000_0000;

        public static IntPtr NewString(string text) => JniHandleTable.NewString(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var entry = JniHandleTable.Get(value);
            var result = entry?.Value as string ?? entry?.Peer?.ToString();
            if (transfer == JniHandleOwnership.TransferLocalRef || transfer == JniHandleOwnership.TransferGlobalRef)
            {
                JniHandleTable.DeleteRef(value);
            }

            return result;
        }

        public static void DeleteLocalRef(IntPtr handle) => JniHandleTable.DeleteRef(handle);

        public static void DeleteGlobalRef(IntPtr handle) => JniHandleTable.DeleteRef(handle);

        /// <summary>
        /// Returns the same handle rather than a new global reference, so DeleteGlobalRef on the
        /// result also deletes the entry behind the original handle.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        public static IntPtr GetObjectClass(IntPtr jobject) => JniHandleTable.GetClass(JniHandleTable.GetJniClassName(jobject));

        public static string GetClassNameFromInstance(IntPtr jobject) => JniHandleTable.GetJniClassName(jobject)?.Replace('/', '.');

        /// <summary>Without the Java class hierarchy, an object is an instance of a class when its
        /// managed peer types say so, or when nothing is known to say otherwise.</summary>
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            var className = JniHandleTable.Get(clazz)?.Value as string;
            var objectClass = JniHandleTable.GetJniClassName(obj);
            if (obj == IntPtr.Zero || className == null || objectClass == null || objectClass == className)
            {
                return obj != IntPtr.Zero;
            }

            var target = TypeManager.Lookup(className);
            var peer = JniHandleTable.Get(obj)?.Peer;
            var source = peer?.GetType() ?? TypeManager.Lookup(objectClass);
            return target == null || source == null || target.IsAssignableFrom(source) || target == typeof(Java.Lang.Object);
        }

        /// <summary>
        /// The class argument is ignored, and IDs are shared by name and signature across all
        /// classes, so no lookup ever fails; JNI GetMethodID fails when the class has no such
        /// method.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return MethodIds.GetOrAdd(name + "." + signature, key =>
            {
                var id = new IntPtr(System.Threading.Interlocked.Increment(ref _nextMethodId));
                Methods[id] = (name, signature);
                return id;
            });
        }

        private static object Call(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            var (name, signature) = Methods.TryGetValue(jmethod, out var m) ? m : ("unknown", "()V");
            return JavaSide.Invoke(JniHandleTable.GetJniClassName(jobject), jobject, name, signature, (JniArgumentValue*)parms);
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => Call(jobject, jmethod, null);

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => (IntPtr)Call(jobject, jmethod, null);

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (IntPtr)Call(jobject, jmethod, parms);

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => (bool)Call(jobject, jmethod, null);

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool)Call(jobject, jmethod, parms);

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int)Call(jobject, jmethod, null);

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (int)Call(jobject, jmethod, parms);

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod) => (long)Call(jobject, jmethod, null);

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (long)Call(jobject, jmethod, parms);

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : JniHandleTable.NewObject("[", array.Clone());

        public static IntPtr NewArray(string[] array) => NewArray<string>(array);

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var value = JniHandleTable.Get(array_ptr)?.Value as Array;
            Array result = null;
            if (value != null)
            {
                result = Array.CreateInstance(element_type ?? value.GetType().GetElementType(), value.Length);
                Array.Copy(value, result, value.Length);
            }

            if (transfer != JniHandleOwnership.DoNotTransfer)
            {
                JniHandleTable.DeleteRef(array_ptr);
            }

            return result;
        }

        public static T[] GetArray<T>(IntPtr array_ptr) => (T[])GetArray(array_ptr, JniHandleOwnership.DoNotTransfer, typeof(T));

        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
            if (src != null && JniHandleTable.Get(dest)?.Value is Array target)
            {
                Array.Copy(src, target, Math.Min(src.Length, target.Length));
            }
        }

        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (dest != null && JniHandleTable.Get(src)?.Value is Array source)
            {
                Array.Copy(source, dest, Math.Min(source.Length, dest.Length));
            }
        }

        public static void CopyArray(string[] src, IntPtr dest) => CopyArray<string>(src, dest);

        public static void CopyArray(IntPtr src, string[] dest) => CopyArray<string>(src, dest);
    }

    /// <summary>Managed view of a java.util.List handle.</summary>
    public class JavaList<T> : List<T>, IJavaObject
    {
        private IntPtr _handle;

        public JavaList()
        {
        }

        public JavaList(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        /// <summary>
        /// On first read, creates one ArrayList entry that holds this list itself, then reuses it.
        /// JavaSet and JavaDictionary instead make a new entry with a snapshot copy on every read.
        /// In Mono.Android, Handle is the wrapped Java collection's reference.
        /// </summary>
        public IntPtr Handle => _handle != IntPtr.Zero ? _handle : (_handle = JniHandleTable.NewObject("java/util/ArrayList", this));

        /// <summary>
        /// Ignores transfer and returns a managed copy, so later changes never reach the handle's
        /// value; Mono.Android's JavaList wraps the Java list, so reads and writes go through JNI.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            return JavaCollectionValues.Get(handle) is IEnumerable items ? new JavaList<T>(JavaCollectionValues.Convert<T>(items)) : new JavaList<T>();
        }

        public static IntPtr ToLocalJniHandle(IList<T> items) =>
            items == null ? IntPtr.Zero : JniHandleTable.NewObject("java/util/ArrayList", items.ToList());

        public void Dispose()
        {
        }
    }

    /// <summary>Managed view of a java.util.Set handle.</summary>
    public class JavaSet<T> : HashSet<T>, IJavaObject
    {
        public JavaSet()
        {
        }

        public JavaSet(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        public IntPtr Handle => JniHandleTable.NewObject("java/util/HashSet", this.ToList());

        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            return JavaCollectionValues.Get(handle) is IEnumerable items ? new JavaSet<T>(JavaCollectionValues.Convert<T>(items)) : new JavaSet<T>();
        }

        public static IntPtr ToLocalJniHandle(ICollection<T> items) =>
            items == null ? IntPtr.Zero : JniHandleTable.NewObject("java/util/HashSet", items.ToList());

        public void Dispose()
        {
        }
    }

    /// <summary>Managed view of a java.util.Map handle.</summary>
    public class JavaDictionary<K, V> : Dictionary<K, V>, IJavaObject
    {
        public JavaDictionary()
        {
        }

        public JavaDictionary(IDictionary<K, V> items)
            : base(items ?? new Dictionary<K, V>())
        {
        }

        public IntPtr Handle => JniHandleTable.NewObject("java/util/HashMap", new Dictionary<K, V>(this));

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            var result = new JavaDictionary<K, V>();
            if (JavaCollectionValues.Get(handle) is IDictionary items)
            {
                foreach (DictionaryEntry pair in items)
                {
                    result[JavaCollectionValues.ConvertOne<K>(pair.Key)] = JavaCollectionValues.ConvertOne<V>(pair.Value);
                }
            }

            return result;
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> items) =>
            items == null ? IntPtr.Zero : JniHandleTable.NewObject("java/util/HashMap", new Dictionary<K, V>(items));

        public void Dispose()
        {
        }
    }

    internal static class JavaCollectionValues
    {
        public static object Get(IntPtr handle)
        {
            var entry = JniHandleTable.Get(handle);
            return entry?.Value ?? entry?.Peer;
        }

        public static IEnumerable<T> Convert<T>(IEnumerable items)
        {
            foreach (var item in items)
            {
                yield return ConvertOne<T>(item);
            }
        }

        public static T ConvertOne<T>(object item)
        {
            if (item is T t)
            {
                return t;
            }

            if (item is IntPtr handle && typeof(IJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)Java.Lang.Object.GetObject(handle, JniHandleOwnership.DoNotTransfer, typeof(T));
            }

            return default;
        }
    }
}
