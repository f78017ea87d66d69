// Stand-in for Mono.Android's type mapping between Java class names and managed peer types,
// built from the [Register] attributes of the loaded assemblies.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    internal static class JavaTypeMap
    {
        private static ConcurrentDictionary<string, Type> _map;
        private static readonly object Gate = new object();

        static JavaTypeMap()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => _map = null;
        }

        public static Type GetManagedType(string jniClass)
        {
            if (jniClass == null)
            {
                return null;
            }

            var map = _map ?? Build();
            return map.TryGetValue(jniClass, out var type) ? type : null;
        }

        /// <summary>The JNI name a managed type is registered under, or a made-up name for a
        /// managed subclass (as an Android callable wrapper would have).</summary>
        public static string GetJniName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var register = t.GetCustomAttribute<RegisterAttribute>(false);
                if (register != null && register.Name.Contains("/"))
                {
                    return t == type || register.DoNotGenerateAcw == false
                        ? register.Name
                        : "crc64/" + type.FullName?.Replace('.', '/').Replace('+', '_');
                }
            }

            // The made-up name is "crc64/" followed by the full managed name, with '.' turned into
            // '/' and '+' into '_'. For example, My.App.Main+Inner becomes
            // crc64/My/App/Main_Inner. Mono.Android's generated callable wrapper names put a hash
            // after "crc64" instead of the namespace.
            return "crc64/" + type.FullName?.Replace('.', '/').Replace('+', '_');
        }

        /// <summary>The type to activate for a Java object: invokers for interfaces and abstract classes.</summary>
        public static Type GetActivationType(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
            {
                return type;
            }

            var register = type.GetCustomAttribute<RegisterAttribute>(false);
            if (register?.Connector != null && register.Connector.Length > 0)
            {
                var invoker = type.Assembly.GetType(register.Connector.Split(',')[0].Trim());
                if (invoker != null)
                {
                    return invoker;
                }
            }

            var name = type.FullName + "Invoker";
            return type.Assembly.GetType(name) ?? type.Assembly.GetTypes().FirstOrDefault(t => t.Name == type.Name + "Invoker" && type.IsAssignableFrom(t));
        }

        private static ConcurrentDictionary<string, Type> Build()
        {
            lock (Gate)
            {
                if (_map != null)
                {
                    return _map;
                }

                var map = new ConcurrentDictionary<string, Type>();
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    catch
                    {
                        continue;
                    }

                    foreach (var type in types)
                    {
                        RegisterAttribute register;
                        try
                        {
                            register = type.GetCustomAttribute<RegisterAttribute>(false);
                        }
                        catch
                        {
                            continue;
                        }

                        if (register == null || !register.Name.Contains("/"))
                        {
                            continue;
                        }

                        // Invokers share their interface's name; the interface wins.
                        if (!map.TryGetValue(register.Name, out var existing) || (existing.Name.EndsWith("Invoker") && !type.Name.EndsWith("Invoker")))
                        {
                            map[register.Name] = type;
                        }
                    }
                }

                _map = map;
                return map;
            }
        }
    }
}
