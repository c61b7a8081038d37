// Stand-in for SQLiteNetExtensions' write operations: write an entity together with its
// relationships. TextBlob properties are serialised into their text property and ManyToOne
// foreign keys are taken from the related entity before the row is written. The children of a
// OneToMany get this entity's key in their foreign key; with recursive, children of a CascadeInsert
// relationship are inserted (with their own children), otherwise only their foreign key column is
// updated. Read-only relationships change no foreign key. When replacing, a row whose
// autoincrement key is still unset is inserted as a new row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Extensions.TextBlob;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void InsertWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            conn.InsertWithChildrenRecursive(element, recursive, new HashSet<object>(ReferenceComparer.Instance));
        }

        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var written = new HashSet<object>(ReferenceComparer.Instance);
            conn.RunInTransaction(() =>
            {
                foreach (var element in elements)
                    conn.InsertWithChildrenRecursive(element, recursive, written);
            });
        }

        /// <summary>As InsertAllWithChildren, but a row whose key is already stored is replaced.</summary>
        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var written = new HashSet<object>(ReferenceComparer.Instance);
            conn.RunInTransaction(() =>
            {
                foreach (var element in elements)
                    conn.InsertWithChildrenRecursive(element, recursive, written, true);
            });
        }

        /// <summary>Updates the row and the foreign keys of its relationships; nothing is inserted.</summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            PrepareRow(conn, element);
            conn.Update(element);
            foreach (var relationship in Relationship.Of(element.GetType()).Where(r => r.Kind == RelationshipKind.OneToMany && !r.Attribute.ReadOnly))
                conn.LinkChildren(element, relationship);
        }

        private static void InsertWithChildrenRecursive(this SQLiteConnection conn, object element, bool recursive, HashSet<object> written, bool replace = false)
        {
            if (element == null || !written.Add(element))
                return;
            var relationships = Relationship.Of(element.GetType());

            // Entities this one points to must have their keys before its foreign keys are set.
            if (recursive)
                foreach (var relationship in relationships.Where(r => r.Kind == RelationshipKind.ManyToOne && r.Attribute.IsCascadeInsert))
                    conn.InsertWithChildrenRecursive(relationship.Property.GetValue(element), true, written, replace);

            PrepareRow(conn, element);
            if (replace && !HasUnsetAutoIncrementKey(conn, element))
                conn.InsertOrReplace(element);
            else
                conn.Insert(element);

            foreach (var relationship in relationships.Where(r => r.Kind == RelationshipKind.OneToMany))
            {
                if (recursive && relationship.Attribute.IsCascadeInsert)
                {
                    var children = Children(element, relationship);
                    if (children == null)
                        continue;
                    var key = Relationship.PrimaryKey(conn, element.GetType()).GetValue(element);
                    foreach (var child in children)
                    {
                        if (!relationship.Attribute.ReadOnly)
                            relationship.ForeignKey.SetValue(child, Relationship.ConvertKey(key, relationship.ForeignKey.PropertyType));
                        relationship.Inverse?.SetValue(child, element);
                        conn.InsertWithChildrenRecursive(child, true, written, replace);
                    }
                }
                else if (!relationship.Attribute.ReadOnly)
                {
                    conn.LinkChildren(element, relationship);
                }
            }
        }

        /// <summary>Serialises the TextBlob properties and sets the ManyToOne foreign keys from the related entities.</summary>
        private static void PrepareRow(SQLiteConnection conn, object element)
        {
            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                if (relationship.Kind == RelationshipKind.TextBlob)
                {
                    TextBlobOperations.WriteTextBlob(element, relationship.Property);
                }
                else if (relationship.Kind == RelationshipKind.ManyToOne && !relationship.Attribute.ReadOnly)
                {
                    var target = relationship.Property.GetValue(element);
                    if (target != null)
                    {
                        var key = Relationship.PrimaryKey(conn, relationship.OtherType).GetValue(target);
                        relationship.ForeignKey.SetValue(element, Relationship.ConvertKey(key, relationship.ForeignKey.PropertyType));
                    }
                }
            }
        }

        /// <summary>
        /// Points the foreign keys of the listed children at the element, in memory and in their
        /// table, and clears them on rows that point at it but are no longer listed. An unloaded
        /// (null) list leaves the table as it is.
        /// </summary>
        private static void LinkChildren(this SQLiteConnection conn, object element, Relationship relationship)
        {
            var children = Children(element, relationship);
            if (children == null)
                return;
            var key = Relationship.PrimaryKey(conn, element.GetType()).GetValue(element);
            var childMapping = conn.GetMapping(relationship.OtherType);
            var childKey = childMapping.PK ?? throw new InvalidOperationException(relationship.OtherType.Name + " has no primary key.");
            var column = childMapping.FindColumnWithPropertyName(relationship.ForeignKey.Name).Name;

            var childKeys = new List<object>();
            foreach (var child in children)
            {
                relationship.ForeignKey.SetValue(child, Relationship.ConvertKey(key, relationship.ForeignKey.PropertyType));
                relationship.Inverse?.SetValue(child, element);
                var value = childKey.GetValue(child);
                if (value != null)
                    childKeys.Add(value);
            }

            var table = childMapping.TableName;
            var keyColumn = childKey.Name;
            var unlink = $"update \"{table}\" set \"{column}\" = null where \"{column}\" = ?";
            if (childKeys.Count > 0)
                unlink += $" and \"{keyColumn}\" not in ({string.Join(", ", childKeys.Select(_ => "?"))})";
            conn.Execute(unlink, new[] { key }.Concat(childKeys).ToArray());
            foreach (var value in childKeys)
                conn.Execute($"update \"{table}\" set \"{column}\" = ? where \"{keyColumn}\" = ?", key, value);
        }

        /// <summary>A row whose key the table numbers itself and which has none yet is new: it is inserted, never put in place of row 0.</summary>
        private static bool HasUnsetAutoIncrementKey(SQLiteConnection conn, object element)
        {
            var pk = conn.GetMapping(element.GetType()).PK;
            return pk != null && pk.IsAutoInc && Convert.ToInt64(pk.GetValue(element) ?? 0L) == 0;
        }

        private static List<object> Children(object element, Relationship relationship) =>
            (relationship.Property.GetValue(element) as IEnumerable)?.Cast<object>().Where(c => c != null).ToList();

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
