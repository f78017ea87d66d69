using System;

namespace Welrito.Common
{
    /// <summary>
    /// Argument checks used across the projects: returns the value, or throws when it is null.
    /// </summary>
    public static class NotNullUtil
    {
        public static T CheckNonNull<T>(this T value, string name = null)
        {
            if (value is null)
            {
                throw new ArgumentNullException(name ?? typeof(T).Name);
            }

            return value;
        }
    }
}
