using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
namespace Obbezo.Xam.SFDC.Models.Web
{
    /// <summary>
    /// Only spaces are removed; tabs, line breaks and other whitespace stay in the returned URL.
    /// </summary>
    public class WebAPIConnectionChecker : IWebAPIConnectionChecker
    {
        public string PrepareURL(string webAPIURL)
        {
            if (String.IsNullOrEmpty(webAPIURL))
            {
                throw new Exception("Please enter a URL");
            }
            return webAPIURL.Replace(" ", String.Empty);
        }
    }
}
