// Stand-in for SQLiteNetExtensions' relationship discovery: finds, by reflection on the attributes,
// each relationship property of an entity type, the entity type on its other side and the foreign
// key property that links the two.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal enum RelationshipKind
    {
        OneToMany,
        ManyToOne,
        TextBlob
    }

    internal class Relationship
    {
        public PropertyInfo Property;
        public RelationshipAttribute Attribute;
        public RelationshipKind Kind;

        /// <summary>The entity type on the other side (the element type of a OneToMany list).</summary>
        public Type OtherType;

        /// <summary>OneToMany: the key in OtherType pointing here; ManyToOne: the key in this type pointing there.</summary>
        public PropertyInfo ForeignKey;

        /// <summary>OneToMany: the ManyToOne property of OtherType pointing back here, if there is one.</summary>
        public PropertyInfo Inverse;

        public static List<Relationship> Of(Type type)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out var list))
                    Cache[type] = list = Discover(type);
                return list;
            }
        }

        private static readonly Dictionary<Type, List<Relationship>> Cache = new Dictionary<Type, List<Relationship>>();

        private static List<Relationship> Discover(Type type)
        {
            var list = new List<Relationship>();
            foreach (var property in type.GetRuntimeProperties())
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
                if (attribute == null)
                    continue;
                var relationship = new Relationship { Property = property, Attribute = attribute };
                if (attribute is TextBlobAttribute)
                {
                    relationship.Kind = RelationshipKind.TextBlob;
                }
                else if (attribute is ManyToOneAttribute)
                {
                    relationship.Kind = RelationshipKind.ManyToOne;
                    relationship.OtherType = property.PropertyType;
                    // SQLiteNetExtensions lets ManyToOne name its foreign key property. This stub
                    // takes no name and uses the first [ForeignKey] property of this type whose
                    // ForeignType accepts the target type.
                    relationship.ForeignKey = ForeignKeyTo(type, relationship.OtherType)
                        ?? throw Error(type, property, $"no [ForeignKey(typeof({relationship.OtherType.Name}))] property in {type.Name}");
                }
                else if (attribute is OneToManyAttribute)
                {
                    relationship.Kind = RelationshipKind.OneToMany;
                    relationship.OtherType = ElementType(property.PropertyType)
                        ?? throw Error(type, property, "a OneToMany property must be an array or a generic list");
                    // SQLiteNetExtensions lets OneToMany name both the inverse foreign key and the
                    // inverse property. Here both are found by type alone, so if several
                    // properties match, the first one reflection returns wins.
                    relationship.ForeignKey = ForeignKeyTo(relationship.OtherType, type)
                        ?? throw Error(type, property, $"no [ForeignKey(typeof({type.Name}))] property in {relationship.OtherType.Name}");
                    relationship.Inverse = relationship.OtherType.GetRuntimeProperties().FirstOrDefault(p =>
                        p.PropertyType.GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()) && p.GetCustomAttribute<ManyToOneAttribute>(true) != null);
                }
                else
                {
                    // SQLiteNetExtensions also handles OneToOne and ManyToMany relationships. This
                    // stub throws for any relationship attribute other than the three handled
                    // above.
                    throw Error(type, property, attribute.GetType().Name + " is not supported");
                }
                list.Add(relationship);
            }
            return list;
        }

        private static PropertyInfo ForeignKeyTo(Type owner, Type target) =>
            owner.GetRuntimeProperties().FirstOrDefault(p =>
            {
                var key = p.GetCustomAttribute<ForeignKeyAttribute>(true);
                return key != null && key.ForeignType.GetTypeInfo().IsAssignableFrom(target.GetTypeInfo());
            });

        private static Type ElementType(Type collectionType)
        {
            if (collectionType.IsArray)
                return collectionType.GetElementType();
            if (collectionType.GetTypeInfo().IsGenericType && typeof(IEnumerable).GetTypeInfo().IsAssignableFrom(collectionType.GetTypeInfo()))
                return collectionType.GenericTypeArguments[0];
            return null;
        }

        private static Exception Error(Type type, PropertyInfo property, string message) =>
            new InvalidOperationException($"{type.Name}.{property.Name}: {message}.");

        /// <summary>A collection of the OneToMany property's type holding the given children.</summary>
        public object MakeCollection(IList<object> children)
        {
            var propertyType = Property.PropertyType;
            if (propertyType.IsArray)
            {
                var array = Array.CreateInstance(OtherType, children.Count);
                for (var i = 0; i < children.Count; i++)
                    array.SetValue(children[i], i);
                return array;
            }
            var listType = typeof(List<>).MakeGenericType(OtherType);
            var concrete = !propertyType.GetTypeInfo().IsInterface && !propertyType.GetTypeInfo().IsAbstract ? propertyType : listType;
            var list = (IList)Activator.CreateInstance(concrete);
            foreach (var child in children)
                list.Add(child);
            return list;
        }

        /// <summary>The value converted to the type of the given key property (nullable types included).</summary>
        public static object ConvertKey(object value, Type keyType)
        {
            if (value == null)
                return null;
            var target = Nullable.GetUnderlyingType(keyType) ?? keyType;
            return target.GetTypeInfo().IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }

        public static TableMapping.Column PrimaryKey(SQLiteConnection conn, Type type) =>
            conn.GetMapping(type).PK ?? throw new InvalidOperationException(type.Name + " has no primary key.");
    }
}
