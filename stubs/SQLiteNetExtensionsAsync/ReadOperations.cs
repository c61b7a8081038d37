// Stand-in for SQLiteNetExtensionsAsync's read operations: the SQLiteNetExtensions reads, run on a
// worker thread over the async connection's underlying connection while holding its lock.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class ReadOperations
    {
        public static Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null,
            bool recursive = false, CancellationToken cancellationToken = default(CancellationToken))
            where T : new()
        {
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                var connection = conn.GetConnection();
                using (connection.Lock())
                    return connection.GetAllWithChildren(filter, recursive);
            }, cancellationToken);
        }

        public static Task GetChildrenAsync<T>(this SQLiteAsyncConnection conn, T element, bool recursive = false,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                var connection = conn.GetConnection();
                using (connection.Lock())
                    connection.GetChildren(element, recursive);
            }, cancellationToken);
        }
    }
}
