/*
 * Takes a web API URL and returns a prepared URL string.
 */
namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IWebAPIConnectionChecker
    {
        string PrepareURL(string webAPIURL);
    }
}
