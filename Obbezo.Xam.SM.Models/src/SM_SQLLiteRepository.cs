using Obbezo.Xam.SM.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Linq.Expressions;
using SQLiteNetExtensions.Extensions;
using Newtonsoft.Json;
using SQLiteNetExtensions.Extensions.TextBlob;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Dependency;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Case;

namespace Obbezo.Xam.SM.Models
{
    public class SM_SQLLiteRepository : ITransactionalLocalRepo
    {
        private ISQLite SQLite;

        private SQLiteConnection syncTransactionContext;

        private bool hasCommitted = false;

        public SM_SQLLiteRepository()
        {
            // The serializer is set globally for TextBlob before any connection work, so every
            // repository instance and every TextBlob property reads and writes JSON through
            // JSONSerializer.
            TextBlobOperations.SetTextSerializer(new JSONSerializer());
            SQLite = DependencyService.Get<ISQLite>();
            // Each instance owns one connection; all reads, writes and transactions on this
            // instance run through it, so a transaction started here covers every call made on the
            // same object.
            syncTransactionContext = SQLite.GetConnection();
            // CreateTable only adds missing tables and columns, so running this on every
            // construction is how an existing database picks up new entity types.
            GenerateTables();
        }

        /// <summary>
        /// The finalizer closes the connection only on garbage collection; Dispose never closes it.
        /// </summary>
        ~SM_SQLLiteRepository()
        {
            if (syncTransactionContext != null)
            {
                syncTransactionContext.Close();
                syncTransactionContext.Dispose();
            }
        }

        #region 'Setup Functions'

        protected void GenerateTables()
        {
            syncTransactionContext.CreateTable<Setting>();
            syncTransactionContext.CreateTable<UserLogin>();
            syncTransactionContext.CreateTable<Attachment>();
            syncTransactionContext.CreateTable<TrackingNote>();
            syncTransactionContext.CreateTable<CaseAllocatedTraceableItem>();
            syncTransactionContext.CreateTable<CaseUsedTraceableItem>();
            syncTransactionContext.CreateTable<StockTransferTraceableItem>();
            syncTransactionContext.CreateTable<WarehouseTraceableItem>();
            syncTransactionContext.CreateTable<StockItem>();
            syncTransactionContext.CreateTable<WorkAppointment>();
            syncTransactionContext.CreateTable<TravelAppointment>();
            syncTransactionContext.CreateTable<CaseModel>();
            syncTransactionContext.CreateTable<WarehouseItemLevel>();
            syncTransactionContext.CreateTable<CaseUsedStock>();
            syncTransactionContext.CreateTable<CaseAllocatedStock>();
            syncTransactionContext.CreateTable<CaseEquipment>();
            syncTransactionContext.CreateTable<CaseAppointment>();
            syncTransactionContext.CreateTable<SyncItem>();
            syncTransactionContext.CreateTable<StockTransferItem>();
            syncTransactionContext.CreateTable<StockTransfer>();
            syncTransactionContext.CreateTable<EquipmentQuestionResponse>();
            syncTransactionContext.CreateTable<EquipmentQuestion>();
            syncTransactionContext.CreateTable<QIDandA>();
            syncTransactionContext.CreateTable<AppointmentQuestion>();
            syncTransactionContext.CreateTable<AppointmentQuestionResponse>();
            syncTransactionContext.CreateTable<WorkflowDefinition>();
            syncTransactionContext.CreateTable<WorkflowItem>();
            syncTransactionContext.CreateTable<WorkflowGridItem>();
            syncTransactionContext.CreateTable<UserActivity>();
            syncTransactionContext.CreateTable<NonCaseAppointment>();
            syncTransactionContext.CreateTable<CaseAnalysisCodeMapping>();
            syncTransactionContext.CreateTable<EquipmentAnalysisCodeMapping>();
            syncTransactionContext.CreateTable<CapturedError>();
            syncTransactionContext.CreateTable<ServiceType>();
            syncTransactionContext.CreateTable<CaseTrackingStatus>();
            syncTransactionContext.CreateTable<AppointmentTimeBooking>();
            syncTransactionContext.CreateTable<CaseSubStatus>();
            syncTransactionContext.CreateTable<ObbezoTeam>();
        }

        /// <summary>
        /// Gets an object from sqlite backing store. Using an expression as param, populateChildren boolean
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="populateChildren">if set to <c>true</c> [populate children].</param>
        /// <returns></returns>
        public T SingleOrDefault<T>(Expression<Func<T, bool>> predicate, bool populateChildren = false) where T : class, new()
        {
            var returnT = syncTransactionContext.Table<T>().Where(predicate).FirstOrDefault();
            if (returnT != null && populateChildren)
                syncTransactionContext.GetChildren(returnT, true);
            return returnT;
        }

        /// <summary>
        /// Updates the record if exists. Or inserts the record if not.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="searchFunction">The search function.</param>
        /// <param name="createUpdateFunction">The create update function.</param>
        /// <returns></returns>
        public T CreateUpdateRecord<T>(Expression<Func<T, bool>> searchFunction, Action<T> createUpdateFunction, bool withChildren = false) where T : class, new()
        {
            // The lookup never loads children, so createUpdateFunction sees an existing record
            // with its relationship properties empty.
            var existingRecord = SingleOrDefault(searchFunction);
            if (existingRecord == null)
            {
                existingRecord = new T();
                createUpdateFunction(existingRecord);
                // Insert and Update here default to opposite child handling elsewhere, so
                // withChildren is passed explicitly to keep both branches consistent.
                Insert(existingRecord, withChildren);
            }
            else
            {
                createUpdateFunction(existingRecord);
                Update(existingRecord, withChildren);
            }
            return existingRecord;
        }

        /// <summary>
        /// Inserts a specified entity. If withChildren - Will add the children only if they have primary keys filled out.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">The entity.</param>
        /// <param name="withChildren">if set to <c>true</c> [with children].</param>
        public void Insert<T>(T entity, bool withChildren = true) where T : class, new()
        {
            if (withChildren)
                syncTransactionContext.InsertWithChildren(entity, true);
            else
                syncTransactionContext.Insert(entity);
        }

        /// <summary>
        /// Inserts all specified entities. If withChildren - Will add the children only if they have primary keys filled out.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entities">The entities.</param>
        /// <param name="withChildren">if set to <c>true</c> [with children].</param>
        public void InsertAll<T>(IEnumerable<T> entities, bool withChildren = true, bool insertOrReplace = false) where T : class, new()
        {
            if (insertOrReplace)
            {
                if (withChildren)
                    syncTransactionContext.InsertOrReplaceAllWithChildren(entities, true);
                else
                    syncTransactionContext.InsertAll(entities, "OR REPLACE", runInTransaction: false);
                return;
            }
            if (withChildren)
                syncTransactionContext.InsertAllWithChildren(entities, true);
            else
                syncTransactionContext.InsertAll(entities, runInTransaction: true);
        }

        /// <summary>
        /// Inserts all entities which are not preexisting, ignoring any entities which are. Does not apply to child entities.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entities">The entities.</param>
        public void InsertOrIngoreAll<T>(IEnumerable<T> entities) where T : class, new()
        {
            // "OR IGNORE" skips rows whose primary or unique key already exists, leaving the
            // stored row unchanged rather than updating it.
            syncTransactionContext.InsertAll(entities, "OR IGNORE");
        }

        /// <summary>
        /// Updates the specified entity. If withChildren - Will add the children only if they have primary keys filled out.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">The entity.</param>
        /// <param name="withChildren">if set to <c>true</c> [with children].</param>
        public void Update<T>(T entity, bool withChildren = false) where T : class, new()
        {
            if (withChildren)
                syncTransactionContext.UpdateWithChildren(entity);
            else
                syncTransactionContext.Update(entity);
        }


        /// <summary>
        /// Deletes the specified entity by its primary key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">The entity to be deleted</param>
        /// <returns>the number of rows deleted</returns>
        public int DeleteByID<T>(T entity) where T : class, new()
        {
            // Deletion is by primary key alone; the other property values of entity are not
            // compared, and 0 means no row had that key.
            return syncTransactionContext.Delete(entity);
        }

        /// <summary>
        /// Clears out the table completely - drops the table and recreates it.
        /// </summary>
        /// <typeparam name="T">The type parameter for the entity table to be cleared out.</typeparam>
        public void ClearTable<T>() where T : class, new()
        {
            // The table name comes from the class name, so this matches only entities whose table
            // name is not overridden by an attribute; a missing table makes the drop throw before
            // CreateTable runs.
            syncTransactionContext.Execute("drop table " + typeof(T).Name);
            syncTransactionContext.CreateTable<T>();
        }

        /// <summary>
        /// Runs a statement that returns no rows and gives the number of rows changed.
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] args)
        {
            return syncTransactionContext.Execute(sql, args);
        }

        /// <summary>
        /// Counts the rows within the table corresponding to generic type passed in
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filter">The filter.</param>
        /// <returns>int count</returns>
        public int QueryCount<T>(Expression<Func<T, bool>> filter = null) where T : class, new()
        {
            var query = syncTransactionContext.Table<T>();
            if (filter != null)
                query = query.Where(filter);
            return query.Count();
        }

        /// <summary>
        /// Performs a query on the backing store using linq.
        ///
        /// With populateChildren - Will only populate children if primary keys are supplied.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filter">The filter to append to the query, if one is specified.</param>
        /// <returns>List from the query result</returns>
        public List<T> QueryList<T>(Expression<Func<T, bool>> filter = null, bool populateChildren = false) where T : class, new()
        {
            if (populateChildren)
                return syncTransactionContext.GetAllWithChildren(filter, true);
            var query = syncTransactionContext.Table<T>();
            if (filter != null)
                query = query.Where(filter);
            return query.ToList();
        }

        /// <summary>
        /// Populates the children of the specified object.
        /// </summary>
        public void PopulateChildren<T>(T obj)
        {
            if (obj != null)
                syncTransactionContext.GetChildren(obj, true);
        }

        #endregion 'SQLite Interface Functions'

        #region 'Transaction Functions'

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        public void BeginTransaction()
        {
            syncTransactionContext.BeginTransaction();
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        public void CommitTransaction()
        {
            // The flag is set before Commit, so if Commit throws, Dispose will not roll back.
            hasCommitted = true;
            syncTransactionContext.Commit();
        }

        /// <summary>
        /// Cancels the transaction.
        /// </summary>
        public void CancelTransaction()
        {
            syncTransactionContext.Rollback();
        }

        /// <summary>
        /// Spawns the transaction context.
        /// </summary>
        /// <returns></returns>
        public ITransactionalLocalRepo SpawnTransactionContext()
        {
            // The new repository opens its own connection, so its transaction is separate from
            // this instance's; the caller must commit, cancel or dispose it.
            var contextToSpawn = new SM_SQLLiteRepository();
            contextToSpawn.BeginTransaction();
            return contextToSpawn;
        }

        #endregion 'Transaction Functions'

        #region 'IDisposable Support'

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Dispose rolls back only an uncommitted transaction; after one commit, later
                // uncommitted work on the same instance is not rolled back here.
                if (disposing && !hasCommitted)
                {
                    syncTransactionContext?.Rollback();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion 'IDisposable Support'

        public class JSONSerializer : ITextBlobSerializer
        {
            public object Deserialize(string text, Type type)
            {
                try
                {
                    // The first attempt honours "$type" markers written by Serialize, so values
                    // stored as an interface or base type come back as their concrete type.
                    return JsonConvert.DeserializeObject(text, type, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Auto
                    });
                }
                catch
                {
                    // If the typed read throws, the text is read again ignoring "$type" markers
                    // and unknown members, which lets rows whose embedded type names no longer
                    // resolve still load as the declared type.
                    try
                    {
                        return JsonConvert.DeserializeObject(text, type, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        });
                    }
                    catch
                    {
                        // A value that cannot be read either way loads as null rather than
                        // throwing, so callers must treat a null blob property as possibly
                        // unreadable stored text.
                        return null;
                    }
                }
            }

            public string Serialize(object element)
            {
                // An Exception is written against the base Exception type with no type names, so
                // the stored text never carries the concrete exception type and reads back as a
                // plain Exception.
                Exception e = element as Exception;
                if (e != null)
                    return JsonConvert.SerializeObject(e, typeof(Exception), Formatting.Indented, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });
                // TypeNameHandling.Auto adds "$type" only where the runtime type differs from the
                // declared one, which Deserialize relies on in its first attempt; the value itself
                // is declared as object, so a body stored as object reads back as its own type.
                return JsonConvert.SerializeObject(element, typeof(object), Formatting.Indented, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto
                });
            }
        }
    }
}
