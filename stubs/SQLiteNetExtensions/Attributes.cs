// Stand-in for the SQLiteNetExtensions attributes: they mark foreign keys, the relationships built
// on them and the properties kept as serialised text. Relationship properties derive from
// sqlite-net's Ignore, so they are not columns; foreign keys derive from Indexed.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>What the WithChildren operations do with a relationship when run recursively.</summary>
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1 << 1,
        CascadeInsert = 1 << 2
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        /// <summary>The entity type whose primary key this property holds.</summary>
        public Type ForeignType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }

        /// <summary>Read-only relationships are loaded but never change foreign keys when written.</summary>
        public bool ReadOnly { get; set; }

        internal bool IsCascadeRead => (CascadeOperations & CascadeOperation.CascadeRead) != 0;

        internal bool IsCascadeInsert => (CascadeOperations & CascadeOperation.CascadeInsert) != 0;
    }

    /// <summary>A list of the entities whose foreign key holds this entity's primary key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    /// <summary>The entity whose primary key is held by this entity's foreign key to its type.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : RelationshipAttribute
    {
    }

    /// <summary>A value stored as serialised text in the named string property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TextBlobAttribute : RelationshipAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; private set; }
    }
}
