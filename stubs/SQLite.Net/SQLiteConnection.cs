// Stand-in for SQLite.Net-PCL: its SQLite.Net.SQLiteConnection and SQLite.Net.Attributes, mapped onto
// the served sqlite-net-pcl, whose SQLiteConnection does the work under the namespace SQLite.
// sqlite-net-pcl reads only its own [PrimaryKey]/[AutoIncrement], so a table whose "Id" carries the
// SQLite.Net ones is mapped with sqlite-net-pcl's ImplicitPK/AutoIncPK flags instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }
}

namespace SQLite.Net
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath) : base(databasePath)
        {
        }

        public CreateTableResult CreateTable<T>() => CreateTable(typeof(T), MappingFlags(typeof(T)));

        /// <summary>
        /// The table mapping of the type, with its SQLite.Net keys. Creating the table stores this
        /// mapping, so sqlite-net-pcl's own calls (Insert, Delete ...) use it too.
        /// </summary>
        public TableMapping GetMapping(Type type) => GetMapping(type, MappingFlags(type));

        public new List<T> Query<T>(string query, params object[] args) where T : class =>
            Query(GetMapping(typeof(T)), query, args).Cast<T>().ToList();

        private static CreateFlags MappingFlags(Type type)
        {
            var keys = type.GetProperties().Where(p => p.IsDefined(typeof(global::SQLite.Net.Attributes.PrimaryKeyAttribute), true)).ToList();
            if (keys.Count == 0)
            {
                return CreateFlags.None;
            }

            if (keys.Count > 1 || !string.Equals(keys[0].Name, "Id", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(
                    $"{type.Name}: only a single [PrimaryKey] named Id can be mapped onto sqlite-net-pcl");
            }

            return keys[0].IsDefined(typeof(global::SQLite.Net.Attributes.AutoIncrementAttribute), true)
                ? CreateFlags.ImplicitPK | CreateFlags.AutoIncPK
                : CreateFlags.ImplicitPK;
        }
    }
}
