using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A login to one company of one web API. It is the credential every request is built with:
    /// the base URL, the company and the Basic authorisation token.
    /// </summary>
    public class UserLogin : IObbezoWebCredential
    {
        [PrimaryKey, AutoIncrement]
        public long ID { get; set; }
        public string Username { get; set; }
        public string AuthToken { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public string WebAPIURL { get; set; }
        /// <summary>
        /// The employee ID the server returned at login.
        /// </summary>
        public long UserID { get; set; }
        /// <summary>
        /// The engineer's own (van) warehouse.
        /// </summary>
        public long WarehouseID { get; set; }

        [Ignore]
        public IEnumerable<UserRole> UserRoles { get; set; } = new List<UserRole>();
    }

    /// <summary>
    /// Whether the user may work with one kind of object.
    /// </summary>
    public class UserRole
    {
        public Stock.Responses.ObjectTypes ObjectType { get; set; }
        public bool Enabled { get; set; }
    }
}
