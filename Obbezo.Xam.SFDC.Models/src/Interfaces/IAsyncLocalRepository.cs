/*
 * Declares an asynchronous generic local data store. Queries take LINQ expression predicates over
 * an entity type T, and writes take a withChildren flag that defaults to true. Every generic
 * member except PopulateChildren requires T to be a reference type with a public parameterless
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IAsyncLocalRepository
    {
        Task PopulateChildren<T>(T obj);

        Task<int> QueryCount<T>(Expression<Func<T, bool>> filter = null) where T : class, new();

        Task<List<T>> QueryList<T>(Expression<Func<T, bool>> filter = null, bool populateChildren = false) where T : class, new();

        /// <summary>
        /// Alone among the lookups, this returns T directly instead of a Task.
        /// </summary>
        T SingleOrDefaultSync<T>(Expression<Func<T, bool>> predicate) where T : class, new();

        Task<T> SingleOrDefault<T>(Expression<Func<T, bool>> predicate, bool populateChildren = false) where T : class, new();

        Task Insert<T>(T entity, bool withChildren = true) where T : class, new();

        Task InsertAll<T>(IEnumerable<T> entities, bool withChildren = true) where T : class, new();

        Task Update<T>(T entity, bool withChildren = true) where T : class, new();

        Task<int> DeleteByID<T>(T entity) where T : class, new();

        /// <summary>
        /// Takes a search predicate and a callback that receives a T, and returns the resulting T.
        /// </summary>
        Task<T> CreateUpdateRecord<T>(Expression<Func<T, bool>> searchFunction, Action<T> createUpdateFunction, bool withChildren = true) where T : class, new();

        Task ClearTable<T>() where T : class, new();

        /// <summary>
        /// The three transaction members are synchronous, unlike the data calls.
        /// </summary>
        void BeginTransaction();

        void CommitTransaction();

        void CancelTransaction();
    }
}
