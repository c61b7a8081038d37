/*
 * Holds the auth token, web API URL and company ID as read-only values; only UserID is settable.
 */
namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IObbezoWebCredential
    {
        string AuthToken { get; }

        string WebAPIURL { get; }

        int CompanyID { get; }

        long UserID { get; set; }
    }
}
