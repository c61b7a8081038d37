/*
 * Builds authenticated HTTP requests for a web API, sends them with one shared HttpClient, and
 * turns the replies into typed objects, files or raw text. Subclasses give the application ID and
 * the current user's login, which supplies the base URL, company and Authorization token. Requests
 * pass from a builder (method-specific wrapper, then an assembly method, then a URI builder) to a
 * sender, which adds device and network headers just before sending. Any non-success reply goes to
 * GenerateException, which rebuilds a typed exception from the server's JSON error body or falls
 * back by status code.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Web;
using System.Text;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using System.Collections.Generic;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Dependency;
using System.Threading;
using Xamarin.Essentials;
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Web
{
    public abstract class BaseRestService
    {
        /// <summary>
        /// Sent as its integer value in the AppID header, so the order matters: None is 0, SMMobile
        /// 1, and so on up to CRM at 7.
        /// </summary>
        public enum Applications {
            None = 0,
            SMMobile,
            WAP,
            SFDC,
            Barcoding,
            TDC,
            TCM,
            CRM
        }

        /// <summary>
        /// Each service instance gets its own default credential; its token authorises the Simple,
        /// NoLogin and DC (default credential) requests instead of the user's token.
        /// </summary>
        protected IObbezoWebCredential DefaultCredential { get; private set; } = new DefaultWebCredential();

        public BaseRestService () {
            this.client = new HttpClient ();
        }

        public abstract Applications AppID { get; }

        /// <summary>
        /// One HttpClient per service instance, reused by every sender in this class.
        /// </summary>
        protected HttpClient client;

        protected abstract IObbezoWebCredential GetCurrentUserLoginSync();
        protected abstract Task<IObbezoWebCredential> GetCurrentUserLogin();

        /// <summary>
        /// Static, so it is worked out once per process and shared by all services; it stays null,
        /// and is retried on the next call, while no device info service is registered.
        /// </summary>
        private static string DeviceID;

        #region Builders
        #region Request Builders
        /// <summary>
        /// Creates a Simple get request without logging in, authorised with the default credential
        /// </summary>
        /// <param name="target">Target.</param>
        protected HttpRequestMessage CreateGetRequestSimple(string target)
        {
            return CreateSimpleRequest(HttpMethod.Get, target);
        }
        protected HttpRequestMessage CreatePostRequestSimple(string target, Dictionary<string, string> parameters = null)
        {
            if (target.EndsWith("/api/")) {
                target = target.Remove(target.Length - 4);
                target += "Home/Ping";
            }
            return CreateSimpleRequest(HttpMethod.Post, target, parameters);
        }     
        protected HttpRequestMessage CreateGetRequestNoLogin(string target, Dictionary<string, string> parameters = null, object BodyObject = null, int companyID = 0)
        {
            return CreateRequestNoLogin(HttpMethod.Get, target, parameters, BodyObject, companyID);
        }
        /// <summary>
        /// Creates the web request.
        /// </summary>
        /// <returns>The web request.</returns>
        /// <param name="target">Target.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="BodyObject">The object to be serialized into the body of the request.</param>
        protected HttpRequestMessage CreateGetRequest(string target, Dictionary<string,string> parameters = null, IObbezoWebCredential userLogin = null, object BodyObject = null, string ModuleID =null)
        {
            return CreateRequest(HttpMethod.Get, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreatePostRequest(string target, object BodyObject = null, Dictionary<string,string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID =null)
        {
            return CreateRequest(HttpMethod.Post, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreatePutRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
        {
            return CreateRequest(HttpMethod.Put, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreateDeleteRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
        {
            return CreateRequest(HttpMethod.Delete, target, parameters, BodyObject, userLogin, ModuleID);
        }

        protected HttpRequestMessage CreateDCGetRequest(string target, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, object BodyObject = null, string ModuleID = null)
        {
            return CreateDefaultCredentialRequest(HttpMethod.Get, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreateDCPostRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
        {
            return CreateDefaultCredentialRequest(HttpMethod.Post, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreateDCPutRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
        {
            return CreateDefaultCredentialRequest(HttpMethod.Put, target, parameters, BodyObject, userLogin, ModuleID);
        }
        protected HttpRequestMessage CreateDCDeleteRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
        {
            return CreateDefaultCredentialRequest(HttpMethod.Delete, target, parameters, BodyObject, userLogin, ModuleID);
        }
        #endregion
        #region Request Assembly
        /// <summary>
        /// Uses the default credential rather than a user login, so the target must already be a
        /// full URL; the company defaults as BuildURINoLogin describes.
        /// </summary>
        protected HttpRequestMessage CreateRequestNoLogin(HttpMethod method, string target, Dictionary<string, string> parameters, object BodyObject, int companyID)
        {
            var uri = BuildURINoLogin(target, parameters, companyID);

            var request = new HttpRequestMessage(method, uri);

            if (BodyObject != null)
            {
                var stopWatch = Stopwatch.StartNew();
                var serialized = JsonConvert.SerializeObject(BodyObject);
                stopWatch.Stop();
                request.Content = new StringContent(serialized, Encoding.UTF8, "application/json");
            }
            request.Headers.Add("Authorization", DefaultCredential.AuthToken);
            return request;
        }
        /// <summary>
        /// Sends no body; only the Authorization header from the default credential is set here,
        /// and the device headers come later from the sender.
        /// </summary>
        protected HttpRequestMessage CreateSimpleRequest(HttpMethod method, string target, Dictionary<string, string> parameters = null)
        {
            var uri = BuildURISimple(target, parameters);

            var request = new HttpRequestMessage(method, uri)
            {
                Headers = {
                    {"Authorization", DefaultCredential.AuthToken }
                }
            };
            return request;
        }
        protected HttpRequestMessage CreateRequest(HttpMethod method, string target, Dictionary<string, string> parameters = null, object BodyObject = null, IObbezoWebCredential userLogin = null, string ModuleID = null, Dictionary<string, string> headers = null)
        {
            // Without an explicit login the subclass's synchronous lookup supplies one, which
            // BuildURI needs for the base URL and company.
            if (userLogin == null)
            {
                userLogin = GetCurrentUserLoginSync();
            }
            var uri = BuildURI(target, userLogin, parameters);

            var request = new HttpRequestMessage(method, uri);
            if (BodyObject != null)
            {
                var stopWatch = Stopwatch.StartNew();
                var serialized = JsonConvert.SerializeObject(BodyObject);
                stopWatch.Stop();
                request.Content = new StringContent(serialized, Encoding.UTF8, "application/json");
            }
            if (userLogin != null)
            {
                request.Headers.Add("Authorization", userLogin.AuthToken);
            }
            if (!string.IsNullOrEmpty(ModuleID))
            {
                request.Headers.Add("ModuleID", ModuleID);
            }
            // Caller headers are added after Authorization and ModuleID.
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }
            return request;
        }
        /// <summary>
        /// The login still decides the base URL and companyID in the URI, but the Authorization
        /// header carries the default credential's token, not the user's.
        /// </summary>
        protected HttpRequestMessage CreateDefaultCredentialRequest(HttpMethod method, string target, Dictionary<string, string> parameters, object BodyObject, IObbezoWebCredential userLogin, string ModuleID = null)
        {

            if (userLogin == null)
            {
                var latestLogin = GetCurrentUserLogin();
                // Blocks the calling thread until the async login lookup completes.
                latestLogin.Wait();
                userLogin = latestLogin.Result;
            }

            var uri = BuildURI(target, userLogin, parameters);

            var request = new HttpRequestMessage(method, uri);
            if (BodyObject != null)
            {
                var serialized = JsonConvert.SerializeObject(BodyObject);
                request.Content = new StringContent(serialized, Encoding.UTF8, "application/json");
            }
            if (userLogin != null)
            {
                request.Headers.Add("Authorization", DefaultCredential.AuthToken);
            }
            if (!string.IsNullOrEmpty(ModuleID))
            {
                request.Headers.Add("ModuleID", ModuleID);
            }
            return request;
        }

        #endregion

        #region URI Builders
        /// <summary>
        /// Neither keys nor values are URL-encoded, and "?" is always appended, so a call with no
        /// parameters yields a URL ending in "?".
        /// </summary>
        protected Uri BuildURISimple(string target,  Dictionary<string, string> parameters = null)
        {
            var uri = target;
            var arguments = new List<string>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    arguments.Add(parameter.Key + "=" + parameter.Value);
                }
            }
            uri += "?" + string.Join("&", arguments);
            // The text goes through string.Format, so any "{0}" in target or parameters becomes
            // empty.
            return new Uri(string.Format(uri, string.Empty));
        }
        protected Uri BuildURINoLogin(string target,  Dictionary<string, string> parameters = null, int companyID = int.MinValue)
        {
            var uri = target;
            var arguments = new List<string>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    arguments.Add(parameter.Key + "=" + parameter.Value);
                }
            }
            // An explicit companyID parameter wins; otherwise a positive companyID argument is
            // used, and zero or the int.MinValue default gives "companyID=1". Example: companyID 7
            // and parameters {a=b} give "target?a=b&companyID=7".
            if (parameters == null || !parameters.Keys.Contains("companyID"))
            {
                if (companyID > 0)
                {
                    arguments.Add("companyID=" + companyID);
                }
                else
                {
                    // default to the first company
                    arguments.Add("companyID=1");
                }
            }
            uri += "?" + string.Join("&", arguments);
            return new Uri(string.Format(uri, string.Empty));
        }

        /// <summary>
        /// userLogin must be non-null because its WebAPIURL is read first; target is appended to
        /// it, so target is a relative path.
        /// </summary>
        protected Uri BuildURI(string target, IObbezoWebCredential userLogin, Dictionary<string, string> parameters = null)
            {
                var uri = userLogin.WebAPIURL + target;
                var arguments = new List<string>();

                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        // Only values are URL-encoded here; keys are added as given.
                        arguments.Add(parameter.Key + "=" + HttpUtility.UrlEncode(parameter.Value));
                    }
                }

            // A login with CompanyID 0 or less adds no companyID, as with the default credential.
            if (parameters == null || !parameters.Keys.Contains("companyID"))
            {
                if (userLogin.CompanyID > 0)
                {
                    arguments.Add($"companyID={userLogin.CompanyID}");
                }
            }
                uri += "?" + string.Join ("&", arguments);
                return new Uri (string.Format (uri, string.Empty));
            }
        #endregion
        #endregion

        #region RequestSenders
        /// <summary>
        /// Casts to the nullable form so both overloads share one implementation.
        /// </summary>
        protected Task<T> RequestData<T>(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return RequestData<T>(request, (CancellationToken?)cancellationToken);
        }
        protected async Task<T> RequestData<T>(HttpRequestMessage request, CancellationToken? token = null)
        {
            var stopWatch = Stopwatch.StartNew();
            HttpResponseMessage response = null;

            // Throws FriendlyWebException before sending when there is no network access.
            PopulateHeaders(request, AppID);

            if (token.HasValue)
            {
                response = await client.SendAsync(request, token.Value);
                ((CancellationToken)token).ThrowIfCancellationRequested();
            }
            else
            {
                response = await client.SendAsync(request);
            }

            stopWatch.Stop();

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();

                stopWatch = Stopwatch.StartNew();
                // The response body must be JSON matching T.
                var retVal = JsonConvert.DeserializeObject<T>(content);
                stopWatch.Stop();
                return retVal;
            }
            else
            {
                // GenerateException throws on every path, so failures reach the caller as its
                // exception.
                await GenerateException(response);
                throw new Exception("Exception not generated?");
            }
        }

        /// <summary>
        /// Streams a successful body into the file at path and returns that path; FileMode.Create
        /// overwrites an existing file.
        /// </summary>
        protected async Task<string> RequestStreamData(HttpRequestMessage request, string path, CancellationToken? token = null)
        {
            HttpResponseMessage response = null;

            PopulateHeaders(request, AppID);

            if (token.HasValue)
            {
                response = await client.SendAsync(request, token.Value);
                ((CancellationToken)token).ThrowIfCancellationRequested();
            }
            else
            {
                response = await client.SendAsync(request);
            }

            if (response.IsSuccessStatusCode)
            {
                string fileName = path;
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (var output = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                    {
                        stream.CopyTo(output);
                    }
                }
                return fileName;
            }
            else
            {
                await GenerateException(response);
                throw new Exception("Exception not generated?");
            }
        }
        /// <summary>
        /// Returns the raw body plus the status code name (for example "OK") instead of
        /// deserializing.
        /// </summary>
        protected async Task<HttpResponse> PostData(HttpRequestMessage request)
        {
            PopulateHeaders(request, AppID);

            var response = await client.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                return new HttpResponse
                {
                    HttpCode = response.StatusCode.ToString(),
                    Content = await response.Content.ReadAsStringAsync(),
                };
            }
            else
            {
                await GenerateException(response);
                throw new Exception("Exception not generated?");
            }
        }
        /// <summary>
        /// Must run before every send: it adds the MobileData, AppID and DeviceID headers, so a
        /// request must not pass through it twice.
        /// </summary>
        public static void PopulateHeaders(HttpRequestMessage request, Applications app)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.None)
                throw new FriendlyWebException("You are not currently connected to a network. Please reconnect.");

            if (string.IsNullOrEmpty(DeviceID))
                DeviceID = DependencyService.Get<IDeviceInfo>()?.GetDeviceID()?.CalculateMD5Hash();

            // MobileData is "True" whenever no WiFi profile is active, including other connection
            // types.
            var mobileData = !Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
            request.Headers.Add("MobileData", mobileData.ToString());
            request.Headers.Add("AppID", ((int)app).ToString());
            request.Headers.Add("DeviceID", DeviceID);
        }
        #endregion


        /// <summary>
        /// Every path ends in a throw. Anything thrown inside the try, including a hook exception,
        /// a JSON parse failure or a null error object, is swallowed by the empty catch, and the
        /// outcome then depends only on whether the exception variable was set first.
        /// </summary>
        protected async Task GenerateException(HttpResponseMessage response)
        {
            var content = await response.Content.ReadAsStringAsync();
            Exception exception = null;
            try
            {
                var error = JsonConvert.DeserializeObject<ResponseError>(content);
                // Subclass hook; a non-null result is stored and then rethrown at the end
                // unchanged.
                var innerException = OnExceptionResponse(error, content);

                if (innerException != null)
                {
                    exception = innerException;
                    // The empty catch below catches this, but because exception is already set,
                    // the final check rethrows it.
                    throw innerException;
                }

                // Prefers the detailed ExceptionMessage and falls back to Message.
                var exceptionMessage = 
                    (!string.IsNullOrEmpty(error.ExceptionMessage)) ? error.ExceptionMessage : error.Message;
                

                // Only type names starting with "Obbezo" are instantiated. The type must have a
                // public constructor that takes a single string message.
                if (error.ExceptionType != null && error.ExceptionType.StartsWith("Obbezo"))
                {
                    try
                    {
                        // Type.GetType with an unqualified name searches only the calling assembly
                        // and the core library, so the loop below searches every loaded assembly.
                        var type = Type.GetType(error.ExceptionType);
                        if (type != null)
                            exception = (Exception)Activator.CreateInstance(type, exceptionMessage);

                        if (exception == null)
                        {
                            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                                type = assembly.GetType(error.ExceptionType);
                                if (type != null) {
                                    exception = (Exception)Activator.CreateInstance(type, exceptionMessage);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }

                if (exception == null)
                {
                    // generate our own exception based on exceptionmessage
                    if (response.StatusCode == (System.Net.HttpStatusCode)422)
                    {
                        // Example: a 422 with message "Name required" becomes
                        // FriendlyWebException("Name required (Server 422)").
                        exception = new FriendlyWebException($"{exceptionMessage} (Server {(int)response.StatusCode})");
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // A 404 reports the requested URI rather than the server's message.
                        exception = new NotFound404Exception($"WebAPI Endpoint not found at '{response.RequestMessage.RequestUri}' ({(int)response.StatusCode})");
                    }
                    else
                    {
                        exception = new Exception($"{exceptionMessage} (Server {(int)response.StatusCode})");
                    }
                }
            }
            catch
            {
            }

            if (exception != null)
            {
                throw exception;
            }
            // Reached when the body could not be parsed or no exception was built, for example
            // "InternalServerError - <body>".
            throw new Exception(response.StatusCode + " - " + content);
        }

        /// <summary>
        /// Override to map a parsed server error to a custom exception; the default null keeps the
        /// built-in mapping.
        /// </summary>
        protected virtual Exception OnExceptionResponse(ResponseError ex, string content)
        {
            return null;
        }

        /// <summary>
        /// Builds an HTTP Basic value from "username:password" encoded as ISO-8859-1 then Base64.
        /// Example: "a" and "b" give "a:b", then "Basic YTpi".
        /// </summary>
        public static string GetAuthToken(string username, string password)
        {
            var authToken = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1")
                   .GetBytes(username + ":" + password));
            return "Basic " + authToken;
        }

    }

    /// <summary>
    /// Shape of the JSON error body that GenerateException reads; ExceptionType is a type name to
    /// instantiate when it begins with "Obbezo".
    /// </summary>
    public class ResponseError{
        public string ExceptionMessage { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public string ExceptionType { get; set; }
    }


    /// <summary>
    /// Supplies only an auth token; WebAPIURL is empty and CompanyID is 0, so BuildURI adds no
    /// companyID for it.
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
        public IEnumerable<Objects.Infrastructure.UserRole> UserRoles { get { return Enumerable.Empty<Objects.Infrastructure.UserRole>(); } }

    }
    /// <summary>
    /// Result of PostData: the status code enum name and the body text as read.
    /// </summary>
    public class HttpResponse{
        public string HttpCode {get;set;}
        public string Content {get;set;}
    }
}
