/*
 * Gives typed access to a local SQLite database through sqlite-net. A subclass names its tables,
 * and they are created on a short-lived synchronous connection while the repository is built.
 * After that, reads, writes, counts and child loading run on one shared async connection.
 * CreateUpdateRecord joins the lookup with Insert or Update. The transaction methods lock and act
 * on that same shared connection. SingleOrDefaultSync opens a separate connection for each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLite;
using System.Threading;
using SQLiteNetExtensionsAsync.Extensions;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.SQLite
{
    public abstract class SQLLiteRepository : IAsyncLocalRepository
    {
        /// <summary>
        /// Shared connection used by every async method and by the three transaction methods.
        /// </summary>
        protected readonly SQLiteAsyncConnection asyncDataContext;
        /// <summary>
        /// Opened for table creation in the constructor and closed as soon as GenerateTables
        /// returns.
        /// </summary>
        protected readonly SQLiteConnection dataContext;

        private ISQLite SQLite;
        /// <summary>
        /// Called from the base constructor while dataContext is open, so an override runs before
        /// the subclass constructor body and cannot rely on fields that body sets.
        /// </summary>
        protected abstract void GenerateTables();

        public SQLLiteRepository()
        {
            SQLite = DependencyService.Get<ISQLite>();

            dataContext = SQLite.GetConnection();
            GenerateTables();
            // Once closed here, dataContext no longer serves queries, and later work goes through
            // asyncDataContext.
            dataContext.Close();

            asyncDataContext = SQLite.GetAsyncConnection();
        }

        public async Task<T> SingleOrDefault<T>(Expression<Func<T, bool>> predicate, bool populateChildren = false) where T : class, new()
        {
            // Takes the first matching row, so several matches do not throw; with no match the
            // result is null and child loading is skipped.
            T result = await asyncDataContext.Table<T>().Where(predicate).FirstOrDefaultAsync().ConfigureAwait(false);
            if (populateChildren && result != null)
                await asyncDataContext.GetChildrenAsync(result);
            return result;
        }

        public async Task<T> CreateUpdateRecord<T>(Expression<Func<T, bool>> searchFunction, Action<T> createUpdateFunction, bool withChildren = true) where T : class, new()
        {
            // When no row matches, a new T is filled by the callback and inserted; otherwise the
            // loaded row is changed in place and updated, so the returned object always carries
            // the callback's changes.
            T match = await SingleOrDefault<T>(searchFunction).ConfigureAwait(false);

            if (match == null)
            {
                match = new T();
                createUpdateFunction(match);
                await Insert<T>(match, withChildren).ConfigureAwait(false);
            }
            else
            {
                createUpdateFunction(match);
                await Update(match, withChildren).ConfigureAwait(false);
            }
            return match;
        }

        public async Task Insert<T>(T entity, bool withChildren = true) where T : class, new()
        {
            await asyncDataContext.InsertAsync(entity).ConfigureAwait(false);
        }


        public async Task InsertAll<T>(IEnumerable<T> entities, bool withChildren = true) where T : class, new()
        {
            await asyncDataContext.InsertAllAsync(entities).ConfigureAwait(false);
        }

        public async Task Update<T>(T entity, bool withChildren = true) where T : class, new()
        {
            await asyncDataContext.UpdateAsync(entity).ConfigureAwait(false);
        }

        public async Task<int> DeleteByID<T>(T entity) where T : class, new()
        {
            // Matches the row by the entity's primary key and returns how many rows were removed,
            // 0 when no row has that key.
            return await asyncDataContext.DeleteAsync(entity).ConfigureAwait(false);
        }

        public async Task ClearTable<T>() where T : class, new()
        {
            // Dropping and then recreating empties the table and rebuilds it from T's current
            // mapping; if the create fails, the old rows are already gone.
            await asyncDataContext.DropTableAsync<T>();
            await asyncDataContext.CreateTableAsync<T>();
        }

        public Task<int> QueryCount<T>(Expression<Func<T, bool>> filter = null) where T : class, new()
        {
            var baseQuery = asyncDataContext.Table<T>();
            // A null filter counts every row of T.
            if (filter != null)
            {
                baseQuery = baseQuery.Where(filter);
            }
            return baseQuery.CountAsync();
        }

        public async Task<List<T>> QueryList<T>(Expression<Func<T, bool>> filter = null, bool populateChildren = false) where T : class, new()
        {
            if (populateChildren)
            {
                // Loads matching rows with their related objects one level deep (recursive is
                // false); a null filter loads all rows.
                return await asyncDataContext.GetAllWithChildrenAsync(filter, false, new CancellationToken());
            }
            else
            {
                var baseQuery = asyncDataContext.Table<T>();
                if (filter != null)
                {
                    baseQuery = baseQuery.Where(filter);
                }
                return await baseQuery.ToListAsync().ConfigureAwait(false);
            }
        }

        public async Task PopulateChildren<T>(T obj)
        {
            await asyncDataContext.GetChildrenAsync(obj);
        }

        public T SingleOrDefaultSync<T>(Expression<Func<T, bool>> predicate) where T : class, new()
        {
            SQLiteConnection dbConnection = null;
            try
            {
                // The finally block closes this connection even when the query throws.
                dbConnection = SQLite.GetConnection();
                return dbConnection.Table<T>().Where(predicate).FirstOrDefault();
            }
            finally
            {
                dbConnection?.Close();
            }
        }

        /// <summary>
        /// Opens a transaction on the connection the async calls share, so every write made
        /// through this repository until CommitTransaction or CancelTransaction belongs to it.
        /// Transactions do not nest: a second begin before the end throws.
        /// </summary>
        public void BeginTransaction()
        {
            var connection = asyncDataContext.GetConnection();
            // The lock keeps queued async operations off the connection while the transaction
            // starts.
            using (connection.Lock())
                connection.BeginTransaction();
        }

        /// <summary>
        /// Makes the writes since BeginTransaction permanent and ends the transaction, so a new one
        /// may begin.
        /// </summary>
        public void CommitTransaction()
        {
            var connection = asyncDataContext.GetConnection();
            using (connection.Lock())
                connection.Commit();
        }

        /// <summary>
        /// Rolls back every write made since BeginTransaction.
        /// </summary>
        public void CancelTransaction()
        {
            var connection = asyncDataContext.GetConnection();
            using (connection.Lock())
                connection.Rollback();
        }
    }
}
