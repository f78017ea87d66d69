// Stand-in for SQLiteNetExtensions.Extensions: the *WithChildren calls and the recursive Delete our
// DbRepository makes. Children are found through the relationship attributes and their foreign
// keys, and are read, inserted, updated and deleted together with the parent as the attributes'
// CascadeOperations say.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;
using SQLiteConnection = SQLite.Net.SQLiteConnection;

namespace SQLiteNetExtensions.Extensions
{
    public static class Operations
    {
        /// <summary>
        /// Unlike the library's GetAllWithChildren, this stub takes no filter or recursive
        /// argument. It reads only relationships marked CascadeRead, and always follows them down
        /// recursively. The library's non-recursive read loads every relationship of each row one
        /// level deep.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection connection) where T : class
        {
            var map = connection.GetMapping(typeof(T));
            var items = connection.Query(map, $"select * from \"{map.TableName}\"").Cast<T>().ToList();
            items.ForEach(item => ReadChildren(connection, item));
            return items;
        }

        /// <summary>
        /// The library's InsertWithChildren inserts the children only when called recursive. This
        /// stub has no such argument and always inserts the in-memory children of every
        /// relationship that cascades inserts, setting the foreign keys on the way.
        /// </summary>
        public static void InsertWithChildren(this SQLiteConnection connection, object element) =>
            Insert(connection, element, false);

        public static void InsertAllWithChildren(this SQLiteConnection connection, IEnumerable elements)
        {
            connection.RunInTransaction(() =>
            {
                foreach (var element in elements)
                {
                    Insert(connection, element, false);
                }
            });
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection connection, IEnumerable elements)
        {
            connection.RunInTransaction(() =>
            {
                foreach (var element in elements)
                {
                    Insert(connection, element, true);
                }
            });
        }

        /// <summary>
        /// Updates the element and the foreign keys that tie its present children to it.
        /// </summary>
        public static void UpdateWithChildren(this SQLiteConnection connection, object element)
        {
            foreach (var relation in Relations(element.GetType()).Where(r => r.ParentHoldsKey))
            {
                var child = relation.Property.GetValue(element);
                relation.Key.SetValue(element, child == null ? null : Key(connection, child));
            }

            connection.Update(element);
            foreach (var relation in Relations(element.GetType()).Where(r => !r.ParentHoldsKey))
            {
                foreach (var child in Present(relation, element))
                {
                    relation.Key.SetValue(child, Key(connection, element));
                    connection.Update(child);
                }
            }
        }

        /// <summary>
        /// Deletes the element; when recursive, first the children stored for it whose relationship
        /// cascades deletes.
        /// </summary>
        public static void Delete(this SQLiteConnection connection, object element, bool recursive)
        {
            if (recursive)
            {
                foreach (var relation in Relations(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeDelete)))
                {
                    foreach (var child in Stored(connection, relation, element))
                    {
                        connection.Delete(child, true);
                    }
                }
            }

            connection.Delete(element);
        }

        private static void ReadChildren(SQLiteConnection connection, object element)
        {
            foreach (var relation in Relations(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeRead)))
            {
                var children = Stored(connection, relation, element);
                children.ForEach(child => ReadChildren(connection, child));
                if (relation.IsToMany)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(relation.ChildType));
                    children.ForEach(child => list.Add(child));
                    relation.Property.SetValue(element, list);
                }
                else
                {
                    relation.Property.SetValue(element, children.FirstOrDefault());
                }
            }
        }

        private static void Insert(SQLiteConnection connection, object element, bool replace)
        {
            if (replace)
            {
                connection.InsertOrReplace(element);
            }
            else
            {
                connection.Insert(element);
            }

            foreach (var relation in Relations(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeInsert)))
            {
                foreach (var child in Present(relation, element))
                {
                    if (!relation.ParentHoldsKey)
                    {
                        relation.Key.SetValue(child, Key(connection, element));
                    }

                    Insert(connection, child, replace);
                    if (relation.ParentHoldsKey)
                    {
                        relation.Key.SetValue(element, Key(connection, child));
                        connection.Update(element);
                    }
                }
            }
        }

        private static object Key(SQLiteConnection connection, object element)
        {
            var key = connection.GetMapping(element.GetType()).PK
                      ?? throw new NotSupportedException($"{element.GetType().Name} has no primary key");
            return key.GetValue(element);
        }

        /// <summary>
        /// The children the element holds in memory.
        /// </summary>
        private static List<object> Present(Relation relation, object element)
        {
            var value = relation.Property.GetValue(element);
            return value == null ? new List<object>()
                : relation.IsToMany ? ((IEnumerable)value).Cast<object>().ToList()
                : new List<object> { value };
        }

        /// <summary>
        /// The children stored in the database for the element.
        /// </summary>
        private static List<object> Stored(SQLiteConnection connection, Relation relation, object element)
        {
            var childMap = connection.GetMapping(relation.ChildType);
            if (relation.ParentHoldsKey)
            {
                var key = relation.Key.GetValue(element);
                var child = key == null ? null : connection.Find(key, childMap);
                return child == null ? new List<object>() : new List<object> { child };
            }

            var column = childMap.FindColumnWithPropertyName(relation.Key.Name).Name;
            return connection.Query(childMap, $"select * from \"{childMap.TableName}\" where \"{column}\" = ?",
                Key(connection, element));
        }

        private static IEnumerable<Relation> Relations(Type type)
        {
            foreach (var property in type.GetProperties())
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
                if (attribute != null)
                {
                    yield return new Relation(type, property, attribute);
                }
            }
        }

        private class Relation
        {
            public Relation(Type parentType, PropertyInfo property, RelationshipAttribute attribute)
            {
                Property = property;
                Attribute = attribute;
                IsToMany = attribute is OneToManyAttribute;
                ChildType = IsToMany ? property.PropertyType.GetGenericArguments().Single() : property.PropertyType;
                if (!IsToMany)
                {
                    Key = FindKey(parentType, ChildType, attribute.ForeignKey);
                    ParentHoldsKey = Key != null;
                }

                Key ??= FindKey(ChildType, parentType, attribute.ForeignKey)
                        ?? throw new NotSupportedException(
                            $"{parentType.Name}.{property.Name}: no foreign key ties {ChildType.Name} to {parentType.Name}");
            }

            public PropertyInfo Property { get; }
            public RelationshipAttribute Attribute { get; }
            public bool IsToMany { get; }
            public Type ChildType { get; }

            /// <summary>
            /// The foreign key property: on the parent when ParentHoldsKey, else on the child.
            /// </summary>
            public PropertyInfo Key { get; }

            public bool ParentHoldsKey { get; }

            public bool Cascades(CascadeOperation operation) => (Attribute.CascadeOperations & operation) != 0;

            private static PropertyInfo FindKey(Type holder, Type target, string name) => name != null
                ? holder.GetProperty(name)
                : holder.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == target);
        }
    }
}
