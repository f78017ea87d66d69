// Stand-in for the Java side of JNI calls. The Java libraries the bindings wrap are not here, so a
// call answers what a stand-in registered for its class answers, else the default: void does
// nothing, numbers are 0, booleans false, strings and arrays null; an object of an absent class
// keeps its constructor arguments (by parameter name) and setter values, and its getters return
// them; other object results are a blank object of the declared type, and a method returning the
// receiver's own class returns the receiver (builders and fluent setters).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace Android.Runtime
{
    /// <summary>One call into the stand-in Java side.</summary>
    public sealed class JavaCall
    {
        public string JniClass { get; internal set; }

        /// <summary>Receiver handle; zero for static calls and constructors.</summary>
        public IntPtr Self { get; internal set; }

        public string Name { get; internal set; }

        public string Signature { get; internal set; }

        /// <summary>Arguments: strings and arrays as values, objects as their managed peer or
        /// handle, primitives boxed.</summary>
        public object[] Args { get; internal set; }

        public string ReturnType { get; internal set; }
    }

    /// <summary>Answers a call; returns false to fall back to the default answer. The result is
    /// a managed value (string, peer, array, boxed primitive) or a handle.</summary>
    public delegate bool JavaMethodHandler(JavaCall call, out object result);

    public static class JavaSide
    {
        private static readonly ConcurrentDictionary<string, List<JavaMethodHandler>> Handlers = new ConcurrentDictionary<string, List<JavaMethodHandler>>();
        private static readonly ConcurrentDictionary<string, IntPtr> StaticFields = new ConcurrentDictionary<string, IntPtr>();

        /// <summary>Gives the Java side of a class some behaviour.</summary>
        public static void RegisterHandler(string jniClass, JavaMethodHandler handler)
        {
            var list = Handlers.GetOrAdd(jniClass, _ => new List<JavaMethodHandler>());
            lock (list)
            {
                list.Add(handler);
            }
        }

        internal static unsafe object Invoke(string jniClass, IntPtr self, string id, JniArgumentValue* args)
        {
            var dot = id.IndexOf('.');
            var name = dot < 0 ? id : id.Substring(0, dot);
            var signature = dot < 0 ? "()V" : id.Substring(dot + 1);
            return Invoke(jniClass, self, name, signature, args);
        }

        internal static unsafe object Invoke(string jniClass, IntPtr self, string name, string signature, JniArgumentValue* args)
        {
            var (parameters, returnType) = ParseSignature(signature);
            var values = new object[parameters.Count];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = Decode(parameters[i], args == null ? default : args[i]);
            }

            var receiverClass = self != IntPtr.Zero ? JniHandleTable.GetJniClassName(self) ?? jniClass : jniClass;
            var call = new JavaCall { JniClass = jniClass, Self = self, Name = name, Signature = signature, Args = values, ReturnType = returnType };

            foreach (var cls in new[] { receiverClass, jniClass }.Distinct())
            {
                if (cls != null && Handlers.TryGetValue(cls, out var list))
                {
                    JavaMethodHandler[] handlers;
                    lock (list)
                    {
                        handlers = list.ToArray();
                    }

                    foreach (var handler in handlers)
                    {
                        if (handler(call, out var handled))
                        {
                            return ToJni(handled, returnType);
                        }
                    }
                }
            }

            // When no handler answers, the call still returns a made-up value from Default. A real
            // VM would run the Java method and return what its code gives.
            return ToJni(Default(call, receiverClass), returnType);
        }

        private static object Default(JavaCall call, string receiverClass)
        {
            var name = call.Name;
            if (call.Self != IntPtr.Zero)
            {
                var entry = JniHandleTable.Get(call.Self);
                if (entry != null)
                {
                    // Unlike a real Java object, this one keeps state by method name alone.
                    // setTitle("a") stores "a" under "title", and a later getTitle, isTitle or
                    // hasTitle with no arguments returns it. Only objects made by this table take
                    // part.
                    if (name.StartsWith("set") && name.Length > 3 && call.Args.Length == 1)
                    {
                        entry.Fields[FieldName(name.Substring(3))] = call.Args[0];
                    }
                    else if (call.Args.Length == 0 && TryGetterField(name, out var field) && entry.Fields.TryGetValue(field, out var value))
                    {
                        return value;
                    }
                    else if (call.Args.Length == 0 && name.StartsWith("component") && entry.Fields.TryGetValue("<ctor>", out var ctorArgs)
                        && int.TryParse(name.Substring(9), out var n) && ctorArgs is object[] array && n >= 1 && n <= array.Length)
                    {
                        return array[n - 1];
                    }
                    else if (name == "toString" && call.Args.Length == 0 && entry.Fields.TryGetValue("name", out var enumName))
                    {
                        return enumName;
                    }
                    else if (name == "name" && call.Args.Length == 0 && entry.Fields.TryGetValue("name", out var enumName2))
                    {
                        return enumName2;
                    }
                }

                // Any method whose return type is the receiver's own class returns the receiver
                // itself. A real builder or setter could return a different object.
                if (call.ReturnType == "L" + receiverClass + ";")
                {
                    return call.Self;
                }
            }

            return DefaultValue(call.ReturnType);
        }

        private static bool TryGetterField(string name, out string field)
        {
            field = null;
            if (name.StartsWith("get") && name.Length > 3)
            {
                field = FieldName(name.Substring(3));
            }
            else if (name.StartsWith("is") && name.Length > 2 && char.IsUpper(name[2]))
            {
                field = FieldName(name.Substring(2));
            }
            else if (name.StartsWith("has") && name.Length > 3 && char.IsUpper(name[3]))
            {
                field = FieldName(name.Substring(3));
            }

            return field != null;
        }

        internal static string FieldName(string capitalized) =>
            capitalized.Length == 0 ? capitalized : char.ToLowerInvariant(capitalized[0]) + capitalized.Substring(1);

        /// <summary>The default answer of an absent Java method for a JNI return type.</summary>
        public static object DefaultValue(string jniType)
        {
            switch (jniType[0])
            {
                case 'V': return null;
                case 'Z': return false;
                case 'B': return (sbyte)0;
                case 'C': return '\0';
                case 'S': return (short)0;
                case 'I': return 0;
                case 'J': return 0L;
                case 'F': return 0f;
                case 'D': return 0d;
                case '[': return null;
            }

            var cls = jniType.Substring(1, jniType.Length - 2);
            // A missing answer typed as String, Object or CharSequence is null. Any other object
            // type gets a new blank object of that class, where Java code might return null.
            if (cls == "java/lang/String" || cls == "java/lang/Object" || cls == "java/lang/CharSequence")
            {
                return null;
            }

            return JniHandleTable.NewObject(cls);
        }

        /// <summary>Static field: one object per field, named after it (enum constants).</summary>
        internal static IntPtr GetStaticObjectField(string jniClass, string id)
        {
            // Each static object field becomes a new object carrying its own name, not the real
            // field's value. Its ordinal is the count of fields of this class already fetched, so
            // the first field read gets 0. Java enum ordinals follow declaration order instead.
            return StaticFields.GetOrAdd(jniClass + "." + id, key =>
            {
                var dot = id.IndexOf('.');
                var name = dot < 0 ? id : id.Substring(0, dot);
                var type = dot < 0 ? "L" + jniClass + ";" : id.Substring(dot + 1);
                var cls = type.StartsWith("L") ? type.Substring(1, type.Length - 2) : jniClass;
                var handle = JniHandleTable.NewObject(cls);
                var entry = JniHandleTable.Get(handle);
                entry.Fields["name"] = name;
                entry.Fields["ordinal"] = StaticFields.Keys.Count(k => k.StartsWith(jniClass + "."));
                return handle;
            });
        }

        /// <summary>Keeps the arguments of a constructor of an absent class on the new object,
        /// under the parameter names of the managed constructor with that signature.</summary>
        internal static unsafe void Construct(IntPtr handle, Type declaringType, string signature, JniArgumentValue* args)
        {
            var (parameters, _) = ParseSignature(signature);
            var values = new object[parameters.Count];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = Decode(parameters[i], args == null ? default : args[i]);
            }

            var entry = JniHandleTable.Get(handle);
            if (entry == null)
            {
                return;
            }

            if (Handlers.TryGetValue(entry.JniClass, out var list))
            {
                JavaMethodHandler[] handlers;
                lock (list)
                {
                    handlers = list.ToArray();
                }

                var call = new JavaCall { JniClass = entry.JniClass, Self = handle, Name = "<init>", Signature = signature, Args = values, ReturnType = "V" };
                foreach (var handler in handlers)
                {
                    if (handler(call, out _))
                    {
                        return;
                    }
                }
            }

            // The arguments are kept as a whole under "<ctor>" and also by the parameter names of
            // the managed constructor registered with this signature. The names are skipped if no
            // such constructor is found. A handler that answers "<init>" skips both.
            entry.Fields["<ctor>"] = values;
            var ctor = FindConstructor(declaringType, signature);
            if (ctor == null)
            {
                return;
            }

            var names = ctor.GetParameters();
            for (var i = 0; i < names.Length && i < values.Length; i++)
            {
                entry.Fields[names[i].Name.TrimStart('@')] = values[i];
            }
        }

        private static ConstructorInfo FindConstructor(Type type, string signature)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var ctor in t.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var register = ctor.GetCustomAttribute<RegisterAttribute>();
                    if (register != null && register.Signature == signature)
                    {
                        return ctor;
                    }
                }
            }

            return null;
        }

        internal static (List<string> parameters, string returnType) ParseSignature(string signature)
        {
            var parameters = new List<string>();
            var i = signature.IndexOf('(') + 1;
            var end = signature.IndexOf(')');
            if (i <= 0 || end < 0)
            {
                return (parameters, "V");
            }

            while (i < end)
            {
                var start = i;
                while (signature[i] == '[')
                {
                    i++;
                }

                if (signature[i] == 'L')
                {
                    i = signature.IndexOf(';', i);
                }

                i++;
                parameters.Add(signature.Substring(start, i - start));
            }

            return (parameters, signature.Substring(end + 1));
        }

        private static object Decode(string type, JniArgumentValue value)
        {
            switch (type[0])
            {
                case 'Z': return value.z;
                case 'B': return value.b;
                case 'C': return value.c;
                case 'S': return value.s;
                case 'I': return value.i;
                case 'J': return value.j;
                case 'F': return value.f;
                case 'D': return value.d;
            }

            return FromHandle(value.l);
        }

        /// <summary>The managed view of a handle: a string, an array, the peer, or the handle.</summary>
        public static object FromHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            var entry = JniHandleTable.Get(handle);
            if (entry == null)
            {
                return handle;
            }

            if (entry.Peer != null)
            {
                return entry.Peer;
            }

            return entry.Value != null && entry.JniClass != "java/lang/Class" ? entry.Value : handle;
        }

        /// <summary>Turns a managed answer into what the JNI call returns.</summary>
        internal static object ToJni(object value, string returnType)
        {
            switch (returnType[0])
            {
                case 'V': return null;
                case 'Z': return value is bool z ? z : false;
                case 'B': return value == null ? (sbyte)0 : Convert.ToSByte(value);
                case 'C': return value == null ? '\0' : Convert.ToChar(value);
                case 'S': return value == null ? (short)0 : Convert.ToInt16(value);
                case 'I': return value == null ? 0 : Convert.ToInt32(value);
                case 'J': return value == null ? 0L : Convert.ToInt64(value);
                case 'F': return value == null ? 0f : Convert.ToSingle(value);
                case 'D': return value == null ? 0d : Convert.ToDouble(value);
            }

            return ToHandle(value);
        }

        /// <summary>A handle for a managed value (a new reference for strings and arrays).</summary>
        public static IntPtr ToHandle(object value)
        {
            switch (value)
            {
                case null: return IntPtr.Zero;
                case IntPtr handle: return handle;
                case string s: return JniHandleTable.NewString(s);
                case Array array: return JniHandleTable.NewObject("[", array);
                case IJavaObject peer: return peer.Handle;
                case bool z: return NewBoxed("java/lang/Boolean", z);
                case int i: return NewBoxed("java/lang/Integer", i);
                case long j: return NewBoxed("java/lang/Long", j);
                case double d: return NewBoxed("java/lang/Double", d);
                case float f: return NewBoxed("java/lang/Float", f);
                default: return JniHandleTable.NewObject("java/lang/Object", value);
            }
        }

        private static IntPtr NewBoxed(string cls, object value)
        {
            var handle = JniHandleTable.NewObject(cls, value);
            return handle;
        }
    }
}
