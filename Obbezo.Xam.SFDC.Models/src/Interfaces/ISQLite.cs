/*
 * Gives both an asynchronous and a synchronous SQLite connection from one source.
 */
using SQLite;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface ISQLite
    {
        SQLiteAsyncConnection GetAsyncConnection();

        SQLiteConnection GetConnection();
    }
}
