// Stand-in for SQLiteNetExtensions.Attributes: the relationship attributes our models carry. A
// relationship property is no column, so its attribute is one of sqlite-net-pcl's [Ignore].
using System;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4
    }

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : SQLite.IgnoreAttribute
    {
        protected RelationshipAttribute(string foreignKey, string inverseProperty)
        {
            ForeignKey = foreignKey;
            InverseProperty = inverseProperty;
        }

        /// <summary>
        /// The property holding the key: on the child for one-to-many, on this class (else on the
        /// child) for one-to-one. Null: the property marked [ForeignKey] with the other type.
        /// </summary>
        public string ForeignKey { get; }

        public string InverseProperty { get; }

        public CascadeOperation CascadeOperations { get; set; }
    }

    public class OneToManyAttribute : RelationshipAttribute
    {
        public OneToManyAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey, inverseProperty)
        {
        }
    }

    public class OneToOneAttribute : RelationshipAttribute
    {
        public OneToOneAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey, inverseProperty)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}
