// Stand-in for the Java VM behind Mono.Android's JNI layer: an in-process table of handles.
// Each Java object, string, array and class the bindings touch is an entry here; managed peers are
// registered against their handle. Java classes of libraries that are not present have no code:
// calls to them get default answers (see JavaSide), unless a stand-in registers a handler.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>One Java object of the stand-in VM.</summary>
    public sealed class JavaObjectEntry
    {
        internal JavaObjectEntry(IntPtr handle, string jniClass, object value)
        {
            Handle = handle;
            JniClass = jniClass;
            Value = value;
        }

        public IntPtr Handle { get; }

        /// <summary>JNI class name, e.g. "java/lang/String".</summary>
        public string JniClass { get; internal set; }

        /// <summary>Value of strings, arrays, collections and class objects (the class name).</summary>
        public object Value { get; set; }

        /// <summary>The managed peer bound to this object, if any.</summary>
        public Java.Interop.IJavaPeerable Peer { get; internal set; }

        /// <summary>State of an object whose Java class is absent: constructor arguments by
        /// parameter name and values given to setters.</summary>
        public ConcurrentDictionary<string, object> Fields { get; } = new ConcurrentDictionary<string, object>();
    }

    /// <summary>The stand-in VM's handle table.</summary>
    public static class JniHandleTable
    {
        private static readonly ConcurrentDictionary<IntPtr, JavaObjectEntry> Entries = new ConcurrentDictionary<IntPtr, JavaObjectEntry>();
        private static readonly ConcurrentDictionary<string, IntPtr> Classes = new ConcurrentDictionary<string, IntPtr>();
        private static long _next = 0x10000;

        public static IntPtr NewObject(string jniClass, object value = null)
        {
            var handle = new IntPtr(Interlocked.Add(ref _next, 8));
            Entries[handle] = new JavaObjectEntry(handle, jniClass ?? "java/lang/Object", value);
            return handle;
        }

        public static IntPtr NewString(string value) =>
            value == null ? IntPtr.Zero : NewObject("java/lang/String", value);

        public static JavaObjectEntry Get(IntPtr handle) =>
            handle != IntPtr.Zero && Entries.TryGetValue(handle, out var entry) ? entry : null;

        /// <summary>Handle of the class object for a JNI class name (one per name).</summary>
        public static IntPtr GetClass(string jniClass) =>
            Classes.GetOrAdd(jniClass ?? "java/lang/Object", name => NewObject("java/lang/Class", name));

        public static string GetJniClassName(IntPtr handle) => Get(handle)?.JniClass;

        internal static void RegisterPeer(IntPtr handle, Java.Interop.IJavaPeerable peer, string jniClass)
        {
            var entry = Entries.GetOrAdd(handle, h => new JavaObjectEntry(h, jniClass, null));
            if (entry.Peer == null || entry.Peer == peer)
            {
                entry.Peer = peer;
            }
        }

        internal static void UnregisterPeer(IntPtr handle, Java.Interop.IJavaPeerable peer)
        {
            var entry = Get(handle);
            if (entry != null && entry.Peer == peer)
            {
                Entries.TryRemove(handle, out _);
            }
        }

        /// <summary>Strings and arrays live as long as their reference; objects live with their peer.</summary>
        internal static void DeleteRef(IntPtr handle)
        {
            var entry = Get(handle);
            if (entry != null && entry.Peer == null && (entry.Value is string || entry.Value is Array))
            {
                Entries.TryRemove(handle, out _);
            }
        }

        public static IJavaObject GetPeer(IntPtr handle) => Get(handle)?.Peer as IJavaObject;

        /// <summary>Field of an object of an absent Java class (what its getters answer).</summary>
        public static void SetField(IntPtr handle, string name, object value)
        {
            var entry = Get(handle) ?? throw new ArgumentException("no such Java object", nameof(handle));
            entry.Fields[name] = value;
        }

        public static bool TryGetField(IntPtr handle, string name, out object value)
        {
            value = null;
            var entry = Get(handle);
            return entry != null && entry.Fields.TryGetValue(name, out value);
        }

        internal static IEnumerable<JavaObjectEntry> All => Entries.Values;
    }
}
