using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Obbezo.Xam.Common.Loqate
{
    /// <summary>
    /// Stateless helpers; every call opens and disposes its own HttpClient.
    /// </summary>
    public static class InteractiveFind
    {
        public const string BASE_ADDRESS = "https://services.postcodeanywhere.co.uk/Capture/Interactive/Find/v1.00/json3.ws";

        /// <summary>
        /// This service finds addresses using the specified search terms.
        /// </summary>
        /// <param name="key">Each account to use the service is supplied with a secure key.</param>
        /// <param name="searchText">One or more words to try and match against the underlying address. You should send each part of the address as it is written. The data will be 'fuzzy' matched.</param>
        /// <param name="container">The container in the result to find within.</param>
        /// <param name="origin">A comma-separated latitude/longitude value that biases the service towards results closer to where the user is.</param>
        /// <param name="countries">A comma-separated list of ISO 3166-1 alpha-2 country code filters. Limits results to specific countries if specified.</param>
        /// <param name="limit">Maximum number of results to return.</param>
        /// <param name="language">The language to use when matching results. Multiple languages preferences can be comma-separated.</param>
        /// <returns>The matching results as InteractiveFindResponse instances.</returns>
        public static IEnumerable<InteractiveFindResponse> Find(string key, string searchText, string container = "", string origin = "", string countries = "GB", int limit = 7, string language = "en-gb")
        {
            try
            {
                if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
                // The message text is passed as the parameter name, so it appears as ParamName
                // rather than as the message.
                if (string.IsNullOrEmpty(searchText)) throw new ArgumentNullException("No search text was specified.");

                //Construct the query string
                StringBuilder requestuilder = new StringBuilder();
                // The "&" before Key leaves "?&Key=", an empty first parameter in the query
                // string.
                requestuilder.AppendFormat("{0}?", BASE_ADDRESS);  //Prepend the service address
                requestuilder.AppendFormat("&Key={0}", WebUtility.UrlEncode(key));
                requestuilder.AppendFormat("&Text={0}", WebUtility.UrlEncode(searchText));
                if (!string.IsNullOrEmpty(container)) requestuilder.AppendFormat("&Container={0}", WebUtility.UrlEncode(container));
                if (!string.IsNullOrEmpty(origin)) requestuilder.AppendFormat("&Origin={0}", WebUtility.UrlEncode(origin));
                // An empty countries string omits the filter entirely, so results are not limited
                // to GB.
                if (!string.IsNullOrEmpty(countries)) requestuilder.AppendFormat("&Countries={0}", WebUtility.UrlEncode(countries));
                // Limit is always sent, even when zero or negative, because an int has no empty
                // value.
                requestuilder.AppendFormat("&Limit={0}", limit);
                if (!string.IsNullOrEmpty(language)) requestuilder.AppendFormat("&Language={0}", WebUtility.UrlEncode(language));

                //Perform the query and deserialize the results into a list
                List<InteractiveFindResponse> retVal = new List<InteractiveFindResponse>();
                
                JObject jsonRes = null;
                
                using (HttpClient client = new HttpClient())
                using (StreamReader stream = new StreamReader(client.GetStreamAsync(requestuilder.ToString()).Result))
                using (JsonReader reader = new JsonTextReader(stream))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    jsonRes = serializer.Deserialize<JObject>(reader);
                    var response = jsonRes["Items"];
                    foreach(var i in response)
                    {
                        // Any item carrying an Error field aborts the whole call with a
                        // LoqateException, and items already collected are discarded.
                        if (i["Error"] != null)
                        {
                            string errorNumber = i["Error"].Value<string>();
                            string errorDescription = i["Description"]?.Value<string>() ?? string.Empty;
                            string errorCause = i["Cause"]?.Value<string>() ?? string.Empty;
                            string errorResolution = i["Resolution"]?.Value<string>() ?? string.Empty;
                            throw new LoqateException(errorNumber, errorDescription, errorCause, errorResolution);
                        }

                        // The constructor's empty strings are overwritten by the initializer. A
                        // field missing from the JSON becomes an empty string, never null.
                        retVal.Add(new InteractiveFindResponse("","","","","")
                        {
                            Id = i["Id"]?.Value<string>() ?? string.Empty,
                            Text = i["Text"]?.Value<string>() ?? string.Empty,
                            Type = i["Type"]?.Value<string>() ?? string.Empty,
                            Highlight = i["Highlight"]?.Value<string>() ?? string.Empty,
                            Description = i["Description"]?.Value<string>() ?? string.Empty
                        });
                    }
                }
                

                return retVal;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the contents of the container matched by a postcode, or an empty list when the
        /// postcode does not match exactly one result.
        /// </summary>
        public static IEnumerable<InteractiveFindResponse> FindByPostCode(string key, string postCode, string countries = "GB", int limit = 7, string language = "en-gb")
        {
            try
            {
                if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
                if (string.IsNullOrEmpty(postCode)) throw new ArgumentNullException("No Post Code was specified.");

                // Container and origin are empty here so they are left out of the request.
                var results = Find(key, postCode, string.Empty, string.Empty, countries, limit, language);
                // Only a single hit is treated as a container to expand. Zero hits, or two or
                // more, return an empty list rather than the first search's results.
                if(results.Count() == 1)
                {
                    // The Id of the single hit is passed as Container with the same postcode text,
                    // so the second call lists the entries inside it. The result is not checked
                    // for being a container before expanding.
                    return Find(key, postCode, results.First().Id, string.Empty, countries, limit, language);
                }

                else
                {
                    return new List<InteractiveFindResponse>();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
