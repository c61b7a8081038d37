/*
 * Declares generic local storage operations for class types with parameterless constructors:
 * counting and querying through expression filters, single lookups, inserts, updates, deletion by
 * entity, a create-or-update call, table clearing and spawning a transactional context.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface ILocalRepository
    {
        int QueryCount<T>(Expression<Func<T, bool>> filter = null) where T : class, new();

        void PopulateChildren<T>(T obj);

        List<T> QueryList<T>(Expression<Func<T, bool>> filter = null, bool populateChildren = false) where T : class, new();

        T SingleOrDefault<T>(Expression<Func<T, bool>> predicate, bool populateChildren = false) where T : class, new();

        /// <summary>
        /// Insert, InsertAll, Update and CreateUpdateRecord default withChildren to true, while
        /// QueryList and SingleOrDefault default populateChildren to false, so reads leave children
        /// unloaded unless the caller asks for them.
        /// </summary>
        void Insert<T>(T entity, bool withChildren = true) where T : class, new();

        /// <summary>
        /// With insertOrReplace a row whose key is already stored is overwritten instead of
        /// failing on the duplicate key.
        /// </summary>
        void InsertAll<T>(IEnumerable<T> entities, bool withChildren = true, bool insertOrReplace = false) where T : class, new();

        void Update<T>(T entity, bool withChildren = true) where T : class, new();

        int DeleteByID<T>(T entity) where T : class, new();

        T CreateUpdateRecord<T>(Expression<Func<T, bool>> searchFunction, Action<T> createUpdateFunction, bool withChildren = true) where T : class, new();

        void InsertOrIngoreAll<T>(IEnumerable<T> entities) where T : class, new();

        void ClearTable<T>() where T : class, new();

        ITransactionalLocalRepo SpawnTransactionContext();
    }
}
