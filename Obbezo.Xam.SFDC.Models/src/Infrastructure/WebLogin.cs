/*
 * Holds a web API URL in a private auto-property. The public setter writes only when the value
 * differs and raises no change notification.
 */
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class WebLogin
    {
        private string _webAPIURL { get; set; }
        public string WebAPIURL
        {
            get { return _webAPIURL; }
            set
            {
                if (_webAPIURL != value)
                {
                    _webAPIURL = value;

                }
            }
        }
    }
}
