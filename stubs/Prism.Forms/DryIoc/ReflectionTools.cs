// Stands in for the DryIoc helpers our code calls (DryIoc 4.x, namespace DryIoc): a type's property
// by name, assignability, and typed service lookup.
using System;
using System.Reflection;

namespace DryIoc
{
    public static class ReflectionTools
    {
        /// <summary>The property of that name, public or not, declared on the type (or inherited when includeBase).</summary>
        public static PropertyInfo Property(this Type type, string name, bool includeBase = false)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            if (!includeBase)
            {
                flags |= BindingFlags.DeclaredOnly;
            }

            return type.GetProperty(name, flags);
        }

        public static bool IsAssignableTo<T>(this Type type)
        {
            return type != null && typeof(T).IsAssignableFrom(type);
        }

        /// <summary>The service, or null when the provider has none.</summary>
        public static T GetService<T>(this IServiceProvider serviceProvider)
        {
            return (T)serviceProvider.GetService(typeof(T));
        }
    }
}
