/*
 * NewRepository first ensures the test platform, which DependencyService needs. It then registers
 * a TestDatabase with a new temporary file path as ISQLite before building the repository, so each
 * call gets its own file.
 */
using System;
using System.IO;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.SQLite;
using SQLite;
using Xamarin.Forms;

namespace SFDC.Models.Tests
{
    /// <summary>
    /// Gives the repository a fresh database file: the platform's ISQLite, registered for the test.
    /// </summary>
    internal class TestDatabase : ISQLite
    {
        /// <summary>
        /// "N" formats the Guid as 32 hex digits without hyphens, giving each instance a distinct
        /// file name.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), $"sfdc-{Guid.NewGuid():N}.db3");

        /// <summary>
        /// Each call opens a new connection to the same file.
        /// </summary>
        public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(_path);

        public SQLiteConnection GetConnection() => new SQLiteConnection(_path);

        public static WHM_SQLLiteRepository NewRepository()
        {
            TestPlatform.Ensure();
            DependencyService.RegisterSingleton<ISQLite>(new TestDatabase());
            return new WHM_SQLLiteRepository();
        }
    }
}
