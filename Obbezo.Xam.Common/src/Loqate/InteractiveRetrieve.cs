/*
 * Fetches a full address record from a remote capture service for a key and an item id, and blocks
 * until the reply arrives. Retrieve checks its two required arguments and builds a GET query from
 * them and from any non-empty field-format strings. It then downloads the JSON reply and reads it
 * as an array of objects. Each object becomes an InteractiveRetrieveResponse, with absent keys
 * read as empty strings, unless it carries an Error key, in which case a LoqateException is thrown
 * instead. The class keeps no state between calls, and each call creates and disposes its own
 * HttpClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.Common.Loqate;

namespace Obbezo.Xam.Common.Loqate
{
    public static class InteractiveRetrieve
    {
        /// <summary>
        /// Endpoint the query string is appended to. As a public const, its value is copied into
        /// any caller that reads it at compile time, so a change here only reaches callers once
        /// they are rebuilt.
        /// </summary>
        public const string BASE_ADDRESS = "https://services.postcodeanywhere.co.uk/Capture/Interactive/Retrieve/v1.00/json.ws";

        /// <summary>
        /// Returns the records parsed from one reply. The twenty optional format strings map
        /// one-to-one onto Field1Format to Field20Format in the query, and the reply's Field1 to
        /// Field20 values are copied into the matching response properties.
        /// </summary>
        public static IEnumerable<InteractiveRetrieveResponse> Retrieve(string key, string id,
            string field1Format = "", string field2Format = "", string field3Format = "",
            string field4Format = "", string field5Format = "", string field6Format = "",
            string field7Format = "", string field8Format = "", string field9Format = "",
            string field10Format = "", string field11Format = "", string field12Format = "",
            string field13Format = "", string field14Format = "", string field15Format = "",
            string field16Format = "", string field17Format = "", string field18Format = "",
            string field19Format = "", string field20Format = "") 
        {
            try
            {
                // Both checks throw ArgumentNullException for an empty string as well as for null,
                // so "" gives the same exception type as a missing value.
                if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
                if (string.IsNullOrEmpty(id)) throw new ArgumentNullException("id");

                StringBuilder builder = new StringBuilder();
                // "?" is written on its own and every parameter after it, the first one included,
                // starts with "&", so the URL reads "...json.ws?&Key=...&Id=...".
                builder.AppendFormat("{0}?", BASE_ADDRESS);
                // Encoding keeps reserved characters in the value from splitting the query; a key
                // such as "a&b" is sent as "a%26b" rather than as two parameters.
                builder.AppendFormat("&Key={0}", WebUtility.UrlEncode(key));
                builder.AppendFormat("&Id={0}", WebUtility.UrlEncode(id));
                // Only non-empty formats are sent, and unset slots leave no gap: passing only
                // field1Format and field5Format adds just "&Field1Format=..." and
                // "&Field5Format=...", in that order.
                if (!String.IsNullOrEmpty(field1Format)) builder.AppendFormat("&Field1Format={0}", WebUtility.UrlEncode(field1Format));
                if (!String.IsNullOrEmpty(field2Format)) builder.AppendFormat("&Field2Format={0}", WebUtility.UrlEncode(field2Format));
                if (!String.IsNullOrEmpty(field3Format)) builder.AppendFormat("&Field3Format={0}", WebUtility.UrlEncode(field3Format));
                if (!String.IsNullOrEmpty(field4Format)) builder.AppendFormat("&Field4Format={0}", WebUtility.UrlEncode(field4Format));
                if (!String.IsNullOrEmpty(field5Format)) builder.AppendFormat("&Field5Format={0}", WebUtility.UrlEncode(field5Format));
                if (!String.IsNullOrEmpty(field6Format)) builder.AppendFormat("&Field6Format={0}", WebUtility.UrlEncode(field6Format));
                if (!String.IsNullOrEmpty(field7Format)) builder.AppendFormat("&Field7Format={0}", WebUtility.UrlEncode(field7Format));
                if (!String.IsNullOrEmpty(field8Format)) builder.AppendFormat("&Field8Format={0}", WebUtility.UrlEncode(field8Format));
                if (!String.IsNullOrEmpty(field9Format)) builder.AppendFormat("&Field9Format={0}", WebUtility.UrlEncode(field9Format));
                if (!String.IsNullOrEmpty(field10Format)) builder.AppendFormat("&Field10Format={0}", WebUtility.UrlEncode(field10Format));
                if (!String.IsNullOrEmpty(field11Format)) builder.AppendFormat("&Field11Format={0}", WebUtility.UrlEncode(field11Format));
                if (!String.IsNullOrEmpty(field12Format)) builder.AppendFormat("&Field12Format={0}", WebUtility.UrlEncode(field12Format));
                if (!String.IsNullOrEmpty(field13Format)) builder.AppendFormat("&Field13Format={0}", WebUtility.UrlEncode(field13Format));
                if (!String.IsNullOrEmpty(field14Format)) builder.AppendFormat("&Field14Format={0}", WebUtility.UrlEncode(field14Format));
                if (!String.IsNullOrEmpty(field15Format)) builder.AppendFormat("&Field15Format={0}", WebUtility.UrlEncode(field15Format));
                if (!String.IsNullOrEmpty(field16Format)) builder.AppendFormat("&Field16Format={0}", WebUtility.UrlEncode(field16Format));
                if (!String.IsNullOrEmpty(field17Format)) builder.AppendFormat("&Field17Format={0}", WebUtility.UrlEncode(field17Format));
                if (!String.IsNullOrEmpty(field18Format)) builder.AppendFormat("&Field18Format={0}", WebUtility.UrlEncode(field18Format));
                if (!String.IsNullOrEmpty(field19Format)) builder.AppendFormat("&Field19Format={0}", WebUtility.UrlEncode(field19Format));
                if (!String.IsNullOrEmpty(field20Format)) builder.AppendFormat("&Field20Format={0}", WebUtility.UrlEncode(field20Format));

                // Collects every record before the method returns, so the caller gets a fully
                // built list rather than a lazy sequence tied to the open stream.
                List<InteractiveRetrieveResponse> results = new List<InteractiveRetrieveResponse>();
                JArray parsed = null;
                // A new client is created for each call and disposed when the block ends, together
                // with the stream and readers nested inside it.
                using (HttpClient client = new HttpClient())
                {
                    // Reading .Result blocks the calling thread until the response stream is
                    // available. A failed request therefore surfaces as an AggregateException that
                    // wraps the underlying HTTP error, rather than as the bare error.
                    using (StreamReader stream = new StreamReader(client.GetStreamAsync(builder.ToString()).Result))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        using (JsonTextReader reader = new JsonTextReader(stream))
                        {
                            // The reply must be a top-level JSON array. A lone object or any other
                            // root type makes this deserialization throw, so no records are
                            // returned.
                            parsed = serializer.Deserialize<JArray>(reader);

                            foreach (JToken token in parsed)
                            {
                                // Every array element is cast to an object; an element that is a
                                // bare string or number causes an InvalidCastException here.
                                JObject _object = (JObject)token;
                                // The error check runs on each element in turn, so an Error entry
                                // in, say, the third element still throws after two good records
                                // were read. Those two are discarded, because the list is never
                                // returned.
                                if (_object["Error"] != null)
                                {
                                    string _error = _object["Error"].Value<string>();
                                    // Only the Error value is required; Description, Cause and
                                    // Resolution fall back to empty strings when they are absent,
                                    // so the exception always gets four non-null strings.
                                    string _errorDescription = _object["Description"]?.Value<string>() ?? string.Empty;
                                    string _errorCause = _object["Cause"]?.Value<string>() ?? string.Empty;
                                    string _errorResolution = _object["Resolution"]?.Value<string>() ?? string.Empty;
                                    throw new LoqateException(_error, _errorDescription, _errorCause, _errorResolution);
                                }

                                // A key absent from the object makes the ?. yield null and the ??
                                // substitute a default: an empty string for every text property,
                                // and 0 for CountryIsoNumber, which is the only property read as
                                // an integer.
                                results.Add(new InteractiveRetrieveResponse("")
                                {
                                    Id = _object["Id"]?.Value<string>() ?? string.Empty,
                                    DomesticId = _object["DomesticId"]?.Value<string>() ?? string.Empty,
                                    Language = _object["Language"]?.Value<string>() ?? string.Empty,
                                    LanguageAlternatives = _object["LanguageAlternatives"]?.Value<string>() ?? string.Empty,
                                    Department = _object["Department"]?.Value<string>() ?? string.Empty,
                                    Company = _object["Company"]?.Value<string>() ?? string.Empty,
                                    SubBuilding = _object["SubBuilding"]?.Value<string>() ?? string.Empty,
                                    BuildingNumber = _object["BuildingNumber"]?.Value<string>() ?? string.Empty,
                                    BuildingName = _object["BuildingName"]?.Value<string>() ?? string.Empty,
                                    SecondaryStreet = _object["SecondaryStreet"]?.Value<string>() ?? string.Empty,
                                    Street = _object["Street"]?.Value<string>() ?? string.Empty,
                                    Block = _object["Block"]?.Value<string>() ?? string.Empty,
                                    Neighbourhood = _object["Neighbourhood"]?.Value<string>() ?? string.Empty,
                                    District = _object["District"]?.Value<string>() ?? string.Empty,
                                    City = _object["City"]?.Value<string>() ?? string.Empty,
                                    Line1 = _object["Line1"]?.Value<string>() ?? string.Empty,
                                    Line2 = _object["Line2"]?.Value<string>() ?? string.Empty,
                                    Line3 = _object["Line3"]?.Value<string>() ?? string.Empty,
                                    Line4 = _object["Line4"]?.Value<string>() ?? string.Empty,
                                    Line5 = _object["Line5"]?.Value<string>() ?? string.Empty,
                                    AdminAreaName = _object["AdminAreaName"]?.Value<string>() ?? string.Empty,
                                    AdminAreaCode = _object["AdminAreaCode"]?.Value<string>() ?? string.Empty,
                                    Province = _object["Province"]?.Value<string>() ?? string.Empty,
                                    ProvinceName = _object["ProvinceName"]?.Value<string>() ?? string.Empty,
                                    ProvinceCode = _object["ProvinceCode"]?.Value<string>() ?? string.Empty,
                                    PostalCode = _object["PostalCode"]?.Value<string>() ?? string.Empty,
                                    CountryName = _object["CountryName"]?.Value<string>() ?? string.Empty,
                                    CountryIso2 = _object["CountryIso2"]?.Value<string>() ?? string.Empty,
                                    CountryIso3 = _object["CountryIso3"]?.Value<string>() ?? string.Empty,
                                    CountryIsoNumber = _object["CountryIsoNumber"]?.Value<int>() ?? 0,
                                    SortingNumber1 = _object["SortingNumber1"]?.Value<string>() ?? string.Empty,
                                    SortingNumber2 = _object["SortingNumber2"]?.Value<string>() ?? string.Empty,
                                    Barcode = _object["Barcode"]?.Value<string>() ?? string.Empty,
                                    POBoxNumber = _object["POBoxNumber"]?.Value<string>() ?? string.Empty,
                                    Label = _object["Label"]?.Value<string>() ?? string.Empty,
                                    Type = _object["Type"]?.Value<string>() ?? string.Empty,
                                    DataLevel = _object["DataLevel"]?.Value<string>() ?? string.Empty,
                                    Field1 = _object["Field1"]?.Value<string>() ?? string.Empty,
                                    Field2 = _object["Field2"]?.Value<string>() ?? string.Empty,
                                    Field3 = _object["Field3"]?.Value<string>() ?? string.Empty,
                                    Field4 = _object["Field4"]?.Value<string>() ?? string.Empty,
                                    Field5 = _object["Field5"]?.Value<string>() ?? string.Empty,
                                    Field6 = _object["Field6"]?.Value<string>() ?? string.Empty,
                                    Field7 = _object["Field7"]?.Value<string>() ?? string.Empty,
                                    Field8 = _object["Field8"]?.Value<string>() ?? string.Empty,
                                    Field9 = _object["Field9"]?.Value<string>() ?? string.Empty,
                                    Field10 = _object["Field10"]?.Value<string>() ?? string.Empty,
                                    Field11 = _object["Field11"]?.Value<string>() ?? string.Empty,
                                    Field12 = _object["Field12"]?.Value<string>() ?? string.Empty,
                                    Field13 = _object["Field13"]?.Value<string>() ?? string.Empty,
                                    Field14 = _object["Field14"]?.Value<string>() ?? string.Empty,
                                    Field15 = _object["Field15"]?.Value<string>() ?? string.Empty,
                                    Field16 = _object["Field16"]?.Value<string>() ?? string.Empty,
                                    Field17 = _object["Field17"]?.Value<string>() ?? string.Empty,
                                    Field18 = _object["Field18"]?.Value<string>() ?? string.Empty,
                                    Field19 = _object["Field19"]?.Value<string>() ?? string.Empty,
                                    Field20 = _object["Field20"]?.Value<string>() ?? string.Empty
                                });
                            }
                        }
                    }
                }
                // An empty JSON array skips the loop and returns an empty list rather than null.
                return results;
            }
            catch (Exception)
            {
                // The bare throw passes every exception on unchanged with its original stack
                // trace. This covers argument checks, HTTP and parse failures, and
                // LoqateException.
                throw;
            }
        }
    }
}
