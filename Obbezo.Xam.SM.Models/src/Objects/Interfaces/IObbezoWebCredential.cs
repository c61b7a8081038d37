using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface IObbezoWebCredential
    {
        string AuthToken { get; }

        string WebAPIURL { get; }

        int CompanyID { get; }

        /// <summary>
        /// UserID is the only settable member, so it can be filled in after the other values.
        /// </summary>
        long UserID { get; set; }

        /// <summary>
        /// The kinds of object the user may work with.
        /// </summary>
        IEnumerable<UserRole> UserRoles { get; }
    }
}
