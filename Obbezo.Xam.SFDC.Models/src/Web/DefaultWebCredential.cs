using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.Web
{
    /// <summary>
    /// The application's own web credential: its token authorises the requests made without a
    /// user login. It carries no URL or company of its own.
    /// </summary>
    public class DefaultWebCredential : IObbezoWebCredential
    {
        private string webAuthKey = "YOUR_WEB_AUTH_KEY";
        private string webAuthPassword = "YOUR_WEB_AUTH_PASSWORD";

        public DefaultWebCredential()
        {
            AuthToken = BaseRestService.GetAuthToken(webAuthKey, webAuthPassword);
        }

        public string AuthToken { get; private set; }
        public string WebAPIURL { get { return ""; } }
        public int CompanyID { get { return 0; } }
        public long UserID { get; set; }
    }
}
