// Stand-in for SQLiteNetExtensions' read operations: load an entity's relationships from the
// database. Every relationship of the entity itself is loaded; with recursive, the loaded entities'
// own relationships are loaded too, following only those marked CascadeRead. An entity met twice
// (same type and key) is loaded once and shared, so cycles end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using SQLiteNetExtensions.Extensions.TextBlob;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var query = conn.Table<T>();
            if (filter != null)
                query = query.Where(filter);
            var elements = query.ToList();
            var loaded = new Dictionary<(Type, object), object>();
            foreach (var element in elements)
                conn.GetChildrenRecursive(element, recursive, loaded);
            return elements;
        }

        public static void GetChildren<T>(this SQLiteConnection conn, T element, bool recursive = false)
        {
            conn.GetChildrenRecursive(element, recursive, new Dictionary<(Type, object), object>());
        }

        private static void GetChildrenRecursive(this SQLiteConnection conn, object element, bool recursive, Dictionary<(Type, object), object> loaded)
        {
            var type = element.GetType();
            var relationships = Relationship.Of(type);
            if (relationships.Count == 0)
                return;
            var key = Relationship.PrimaryKey(conn, type).GetValue(element);
            if (key != null)
                loaded[(type, key)] = element;

            foreach (var relationship in relationships)
            {
                switch (relationship.Kind)
                {
                    case RelationshipKind.TextBlob:
                        TextBlobOperations.ReadTextBlob(element, relationship.Property);
                        break;

                    case RelationshipKind.ManyToOne:
                    {
                        var targetKey = Relationship.PrimaryKey(conn, relationship.OtherType);
                        var foreignKey = Relationship.ConvertKey(relationship.ForeignKey.GetValue(element), targetKey.ColumnType);
                        object target = null;
                        if (foreignKey != null && !loaded.TryGetValue((relationship.OtherType, foreignKey), out target))
                        {
                            target = conn.Find(foreignKey, conn.GetMapping(relationship.OtherType));
                            if (target != null)
                            {
                                loaded[(relationship.OtherType, foreignKey)] = target;
                                if (recursive && relationship.Attribute.IsCascadeRead)
                                    conn.GetChildrenRecursive(target, true, loaded);
                            }
                        }
                        relationship.Property.SetValue(element, target);
                        break;
                    }

                    case RelationshipKind.OneToMany:
                    {
                        var children = new List<object>();
                        if (key != null)
                        {
                            var childMapping = conn.GetMapping(relationship.OtherType);
                            var childKey = childMapping.PK;
                            var column = childMapping.FindColumnWithPropertyName(relationship.ForeignKey.Name).Name;
                            var rows = conn.Query(childMapping, $"select * from \"{childMapping.TableName}\" where \"{column}\" = ?", key);
                            foreach (var row in rows)
                            {
                                var rowKey = childKey?.GetValue(row);
                                if (rowKey != null && loaded.TryGetValue((relationship.OtherType, rowKey), out var known))
                                {
                                    children.Add(known);
                                    continue;
                                }
                                if (rowKey != null)
                                    loaded[(relationship.OtherType, rowKey)] = row;
                                relationship.Inverse?.SetValue(row, element);
                                if (recursive && relationship.Attribute.IsCascadeRead)
                                    conn.GetChildrenRecursive(row, true, loaded);
                                children.Add(row);
                            }
                        }
                        relationship.Property.SetValue(element, relationship.MakeCollection(children));
                        break;
                    }
                }
            }
        }
    }
}
