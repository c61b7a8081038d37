/*
 * Wraps a transactional repository so that each call on it runs under one shared lock, and adds
 * extension methods that store downloaded stock items and warehouse item levels. Calls from
 * different threads wait for each other and go through one at a time. The wrapper keeps no state
 * of its own besides the inner repository and the lock. Each extension writes one row through
 * InsertAll with insert-or-replace, so a row downloaded again overwrites the stored one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.UoW
{
    /// <summary>
    /// Lets the parallel download steps share one transaction: every call on the wrapped
    /// repository runs alone, so the steps' inserts never interleave on its connection.
    /// </summary>
    internal class SynchronizedLocalRepo : ITransactionalLocalRepo
    {
        /// <summary>
        /// Dispose passes straight through to this repository, so disposing the wrapper also
        /// disposes the wrapped repository.
        /// </summary>
        private readonly ITransactionalLocalRepo inner;
        /// <summary>
        /// Private lock taken by every member below. Code that calls the inner repository directly
        /// does not take it and is not serialized with these calls.
        /// </summary>
        private readonly object gate = new object();

        public SynchronizedLocalRepo(ITransactionalLocalRepo inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// Each member holds the gate for the whole inner call, so a long InsertAll keeps other
        /// threads' reads waiting until it returns.
        /// </summary>
        public int QueryCount<T>(Expression<Func<T, bool>> filter = null) where T : class, new() { lock (gate) return inner.QueryCount(filter); }
        public void PopulateChildren<T>(T obj) { lock (gate) inner.PopulateChildren(obj); }
        public List<T> QueryList<T>(Expression<Func<T, bool>> filter = null, bool populateChildren = false) where T : class, new() { lock (gate) return inner.QueryList(filter, populateChildren); }
        public T SingleOrDefault<T>(Expression<Func<T, bool>> predicate, bool populateChildren = false) where T : class, new() { lock (gate) return inner.SingleOrDefault(predicate, populateChildren); }
        public void Insert<T>(T entity, bool withChildren = true) where T : class, new() { lock (gate) inner.Insert(entity, withChildren); }
        public void InsertAll<T>(IEnumerable<T> entities, bool withChildren = true, bool insertOrReplace = false) where T : class, new() { lock (gate) inner.InsertAll(entities, withChildren, insertOrReplace); }
        public void Update<T>(T entity, bool withChildren = true) where T : class, new() { lock (gate) inner.Update(entity, withChildren); }
        public int DeleteByID<T>(T entity) where T : class, new() { lock (gate) return inner.DeleteByID(entity); }
        public T CreateUpdateRecord<T>(Expression<Func<T, bool>> searchFunction, Action<T> createUpdateFunction, bool withChildren = true) where T : class, new() { lock (gate) return inner.CreateUpdateRecord(searchFunction, createUpdateFunction, withChildren); }
        public void InsertOrIngoreAll<T>(IEnumerable<T> entities) where T : class, new() { lock (gate) inner.InsertOrIngoreAll(entities); }
        public void ClearTable<T>() where T : class, new() { lock (gate) inner.ClearTable<T>(); }
        /// <summary>
        /// Returns the inner repository's new context unwrapped, so calls made on that context do
        /// not take this gate.
        /// </summary>
        public ITransactionalLocalRepo SpawnTransactionContext() { lock (gate) return inner.SpawnTransactionContext(); }
        public int ExecuteNonQuery(string sql, params object[] args) { lock (gate) return inner.ExecuteNonQuery(sql, args); }
        /// <summary>
        /// The gate covers single calls only: between BeginTransaction and CommitTransaction, other
        /// threads' calls still run in between, inside the same transaction.
        /// </summary>
        public void BeginTransaction() { lock (gate) inner.BeginTransaction(); }
        public void CommitTransaction() { lock (gate) inner.CommitTransaction(); }
        public void CancelTransaction() { lock (gate) inner.CancelTransaction(); }
        public void Dispose() { lock (gate) inner.Dispose(); }
    }

    /// <summary>
    /// Stores the rows of the engineer's warehouse download (StartGetItemsWH): its stock items
    /// and the item levels ("lots") of the engineer's own warehouse.
    /// </summary>
    internal static class WarehouseDownloadExtensions
    {
        public static void InsertItem(this ILocalRepository repo, StockItem item)
        {
            // withChildren is false, so only the item row itself is written, not its related
            // children.
            repo.InsertAll(new[] { item }, false, insertOrReplace: true);
        }

        /// <summary>
        /// A level that names no warehouse belongs to the engineer's own.
        /// </summary>
        public static void InsertLot(this ILocalRepository repo, WarehouseItemLevel lot)
        {
            // Zero means no warehouse was named; it becomes the logged-in user's WarehouseID, or
            // stays 0 when no one is logged in. For example, a lot with 0 and a user warehouse of
            // 7 is stored with 7. The passed lot object itself is changed.
            if (lot.WarehouseID == 0)
                lot.WarehouseID = SMAppContext.Instance.CurrentUserLogin?.WarehouseID ?? 0;
            // Unlike InsertItem, the lot's children are written too.
            repo.InsertAll(new[] { lot }, true, insertOrReplace: true);
        }
    }
}
