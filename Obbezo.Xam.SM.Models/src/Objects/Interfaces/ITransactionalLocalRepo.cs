using System;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    /// <summary>
    /// A local repository working inside its own transaction: changes stay invisible to other
    /// connections until CommitTransaction, and disposing it without a commit rolls them back.
    /// </summary>
    public interface ITransactionalLocalRepo : ILocalRepository, ITransactional, IDisposable
    {
        /// <summary>
        /// Runs a statement that returns no rows, such as a DELETE, and gives the number of rows
        /// changed.
        /// </summary>
        int ExecuteNonQuery(string sql, params object[] args);
    }
}
