using System;
using Akavache.Sqlite3;
using Auth0.OidcClient;

namespace Welrito.Mobile.Droid
{
    /// <summary>
    /// Marked Preserve, and the typeof reference below keeps the linker from removing the Akavache
    /// SQLite blob cache type.
    /// </summary>
    [Preserve]
    public static class LinkerPreserve
    {
        // Force assemblies to be preserved
        static LinkerPreserve()
        {
            // Necessary so that these don't get linked away      
            throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
        }
    }

    /// <summary>
    /// Preserve attribute.
    /// </summary>
    public class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }
    }
}
