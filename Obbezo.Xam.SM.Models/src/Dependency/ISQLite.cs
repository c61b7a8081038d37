/*
 * Supplies both asynchronous and synchronous SQLite connections to code that needs database
 * access.
 */
using SQLite;

namespace Obbezo.Xam.SM.Models.Dependency
{
    public interface ISQLite
    {
        SQLiteAsyncConnection GetAsyncConnection();
        SQLiteConnection GetConnection();
    }
}
