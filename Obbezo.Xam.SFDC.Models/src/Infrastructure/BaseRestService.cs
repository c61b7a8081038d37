/*
 * Base for services that call a web API over HTTP. A subclass supplies its application number and
 * the current user's credential, builds an HttpRequestMessage with one of the Create helpers, and
 * passes it to RequestData, RequestStreamData or PostData. The helpers choose the base URL and
 * Authorization token in three ways. CreateRequest takes both from the user credential.
 * CreateDefaultCredentialRequest takes the URL from the user but the token from the default
 * credential. The NoLogin and Simple paths use a full caller-given URL with the default token.
 * Each send first runs PopulateHeaders, and any non-success response becomes a thrown exception
 * built by GenerateException, which a subclass can shape through OnExceptionResponse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Web;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public abstract class BaseRestService
    {
        /// <summary>
        /// One HttpClient per service instance, created in the constructor and shared by every send
        /// here; headers go on each request, not on the client's defaults.
        /// </summary>
        protected HttpClient client;
        /// <summary>
        /// Static, so the hashed device ID is computed once per process by PopulateHeaders and
        /// shared by every service; while no IDeviceInfo value is available it stays empty and the
        /// lookup is retried on the next send.
        /// </summary>
        private static string DeviceID;
        /// <summary>
        /// The numbers are sent as the AppID header text, e.g. SFDC goes out as "3", so changing a
        /// value changes what the server receives.
        /// </summary>
        public enum Applications
        {
            None = 0,
            SMMobile = 1,
            WAP = 2,
            SFDC = 3,
            Barcoding = 4,
            TDC = 5,
            TCM = 6,
            CRM = 7
        }

        /// <summary>
        /// The subclass's entry from Applications, passed to PopulateHeaders by RequestData,
        /// RequestStreamData and PostData.
        /// </summary>
        public abstract Applications AppID { get; }
        /// <summary>
        /// Created once per instance; its AuthToken authorizes the Simple, NoLogin and
        /// default-credential requests whatever user is signed in.
        /// </summary>
        protected IObbezoWebCredential DefaultCredential { get; private set; } = new Web.DefaultWebCredential(); 
        /// <summary>
        /// CreateRequest uses this synchronous form when no credential is passed;
        /// CreateDefaultCredentialRequest uses the async one and blocks on it.
        /// </summary>
        protected abstract IObbezoWebCredential GetCurrentUserLoginSync();
        protected abstract Task<IObbezoWebCredential> GetCurrentUserLogin();

        public BaseRestService()
        {
            client = new HttpClient();
        }
        #region REQUEST HELPERS

        protected HttpRequestMessage CreateGetRequestSimple(string target)
        {
            return CreateSimpleRequest(HttpMethod.Get, target);
        }

        /// <summary>
        /// A target ending in "/api/" is sent to the ping page instead: "x/api/" loses its last
        /// four characters, "api/", and becomes "x/Home/Ping". Other targets go out unchanged.
        /// </summary>
        protected HttpRequestMessage CreatePostRequestSimple(string target, Dictionary<string, string> parameters = null)
        {
            if (target.EndsWith("/api/"))
            {
                target = target.Remove(target.Length - 4);
                target += "Home/Ping";
            }

            return CreateSimpleRequest(HttpMethod.Post, target, parameters);
        }

        /// <summary>
        /// The default companyID of 0 reaches BuildURINoLogin, where, like any value not above
        /// zero, it becomes companyID=1.
        /// </summary>
        protected HttpRequestMessage CreateGetRequestNoLogin(string target, Dictionary<string, string> parameters = null, object BodyObject = null, int companyID = 0)
        {
            return CreateRequestNoLogin(HttpMethod.Get, target, parameters, BodyObject, companyID);
        }

        protected HttpRequestMessage CreateGetRequest(string target, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, object BodyObject = null, string ModuleID = null)
        {
            return CreateRequest(HttpMethod.Get, target, parameters, BodyObject, userLogin, ModuleID);
        }


        protected HttpRequestMessage CreatePostRequest(string target, object BodyObject = null, Dictionary<string, string> parameters = null, IObbezoWebCredential userLogin = null, string ModuleID = null)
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

        protected HttpRequestMessage CreateRequestNoLogin(HttpMethod method, string target, Dictionary<string, string> parameters, object BodyObject, int companyID)
        {
            // The target must already be a full URL, because no credential's WebAPIURL is prefixed
            // on this path.
            var uri = BuildURINoLogin(target, parameters, companyID);
            var request = new HttpRequestMessage(method, uri);

            if (BodyObject != null)
            {
                var stopWatch = Stopwatch.StartNew();
                var json = JsonConvert.SerializeObject(BodyObject);
                stopWatch.Stop();

                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            request.Headers.Add("Authorization", DefaultCredential.AuthToken);

            return request;
        }

        protected HttpRequestMessage CreateSimpleRequest(HttpMethod method, string target, Dictionary<string, string> parameters = null)
        {
            var uri = BuildURISimple(target, parameters);
            var request = new HttpRequestMessage(method, uri) { Headers = { { "Authorization", DefaultCredential.AuthToken } } };

            return request;
        }
        protected HttpRequestMessage CreateRequest(HttpMethod method, string target, Dictionary<string, string> parameters, object BodyObject, IObbezoWebCredential userLogin, string ModuleID = null)
        {
            // With no credential passed, the current user's is fetched synchronously, and BuildURI
            // reads WebAPIURL and CompanyID from it.
            if (userLogin == null)
                userLogin = GetCurrentUserLoginSync();

            var uri = BuildURI(target, userLogin, parameters);
            var request = new HttpRequestMessage(method, uri);

            if (BodyObject != null)
            {
                var stopWatch = Stopwatch.StartNew();
                var json = JsonConvert.SerializeObject(BodyObject);
                stopWatch.Stop();

                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            // Here Authorization carries the user's own token, unlike
            // CreateDefaultCredentialRequest.
            if (userLogin != null)
                request.Headers.Add("Authorization", userLogin.AuthToken);

            if (!string.IsNullOrEmpty(ModuleID))
                request.Headers.Add("ModuleID", ModuleID);

            return request;
        }

        protected HttpRequestMessage CreateDefaultCredentialRequest(HttpMethod method, string target, Dictionary<string, string> parameters, object BodyObject, IObbezoWebCredential userLogin, string ModuleID = null)
        {
            // The async lookup is waited on, so this call blocks its thread until the credential
            // arrives, and a failure surfaces wrapped in an AggregateException.
            if (userLogin == null)
            {
                var task = GetCurrentUserLogin();
                task.Wait();
                userLogin = task.Result;
            }

            // The URL and companyID come from the user's credential, but the header below uses
            // DefaultCredential's token.
            var uri = BuildURI(target, userLogin, parameters);
            var request = new HttpRequestMessage(method, uri);

            if (BodyObject != null)
            {
                var json = JsonConvert.SerializeObject(BodyObject);

                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            if (userLogin != null)
            {
                request.Headers.Add("Authorization", DefaultCredential.AuthToken);
            }

            if (!string.IsNullOrEmpty(ModuleID))
                request.Headers.Add("ModuleID", ModuleID);

            return request;
        }

        /// <summary>
        /// Parameter values are URL-encoded; keys are not. With none, the URL still ends in "?". The
        /// result is then used as a format string: "{0}" becomes empty, and any other brace makes
        /// string.Format throw.
        /// </summary>
        protected Uri BuildURISimple(string target, Dictionary<string, string> parameters = null)
        {
            var url = target;

            var aParams = new List<string>();
            if (parameters != null)
            {
                foreach (var entry in parameters)
                {
                    aParams.Add(entry.Key + "=" + System.Web.HttpUtility.UrlEncode($"{entry.Value}"));
                }
            }

            url = url + "?" + string.Join("&", aParams);

            return new Uri(string.Format(url, string.Empty));
        }

        /// <summary>
        /// A companyID value is added unless the caller's parameters already hold the key
        /// "companyID". A positive companyID is used as is, and anything else (the default
        /// int.MinValue, 0, negatives) becomes companyID=1. Example: parameters {a=b} with
        /// companyID 7 give "target?a=b&amp;companyID=7".
        /// </summary>
        protected Uri BuildURINoLogin(string target, Dictionary<string, string> parameters = null, int companyID = int.MinValue)
        {
            var url = target;
            
            var aParams = new List<string>();

            if (parameters != null)
            {
                foreach (var entry in parameters)
                {
                    aParams.Add(entry.Key + "=" + System.Web.HttpUtility.UrlEncode($"{entry.Value}"));
                }
            }
            if (parameters == null || !parameters.Keys.Contains("companyID"))
            {
                if (companyID > 0)
                    aParams.Add("companyID=" + companyID);
                else
                    aParams.Add("companyID=1");
            }
            url = url + "?" + string.Join("&", aParams);

            return new Uri(string.Format(url, string.Empty));
        }

        /// <summary>
        /// Prefixes target with userLogin.WebAPIURL. Unlike BuildURINoLogin, no default company is
        /// added: companyID is appended only when the credential's CompanyID is above zero and the
        /// caller did not pass that key. Example: WebAPIURL "u/", target "Items", CompanyID 4 and
        /// no parameters give "u/Items?companyID=4"; with CompanyID 0 the result is "u/Items?".
        /// </summary>
        protected Uri BuildURI(string target, IObbezoWebCredential userLogin, Dictionary<string, string> parameters = null)
        {
            
            var url = $"{userLogin.WebAPIURL}{target}";

            var aParams = new List<string>();
            if (parameters != null)
            {
                foreach (var entry in parameters)
                {
                    aParams.Add(entry.Key + "=" + System.Web.HttpUtility.UrlEncode($"{entry.Value}"));
                }
            }
            if (parameters == null || !parameters.Keys.Contains("companyID"))
            {
                if (userLogin.CompanyID > 0)
                    aParams.Add("companyID=" + userLogin.CompanyID);
            }
            url = url + "?" + string.Join("&", aParams);
            // As in BuildURISimple, the URL passes through string.Format, so literal braces in the
            // WebAPIURL, target or keys break it; values are encoded and so escape this.
            return new Uri(string.Format(url, string.Empty));
        }

        /// <summary>
        /// Deserializes a successful body as JSON into T; any other status ends in the exception
        /// GenerateException throws.
        /// </summary>
        protected async Task<T> RequestData<T>(HttpRequestMessage request, CancellationToken? token = null)
        {
            var stopWatch = Stopwatch.StartNew();

            HttpResponseMessage response = null;

            PopulateHeaders(request, AppID);

            // With a token, cancellation during the send throws from SendAsync, and a cancellation
            // that arrives just after the send completes is still honoured before the body is
            // read.
            if (token != null)
            {
                response = await client.SendAsync(request, (CancellationToken)token);

                ((CancellationToken)token).ThrowIfCancellationRequested();
            }
            else
                response = await client.SendAsync(request);

            stopWatch.Stop();

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();

                stopWatch = Stopwatch.StartNew();

                var obj = JsonConvert.DeserializeObject<T>(content);

                stopWatch.Stop();

                return obj;
            }

            // GenerateException throws on each of its paths; the line after it only keeps the
            // method from ending without a throw or return.
            await GenerateException(response);
            throw new Exception("Exception not generated?");
        }

        /// <summary>
        /// Streams a successful body into the file at path, creating it or overwriting an existing
        /// one, and returns that same path; errors go through GenerateException as in RequestData.
        /// </summary>
        protected async Task<string> RequestStreamData(HttpRequestMessage request, string path, CancellationToken? token = null)
        {
            HttpResponseMessage response = null;

            PopulateHeaders(request, AppID);

            if (token != null)
            {
                response = await client.SendAsync(request, (CancellationToken)token);

                ((CancellationToken)token).ThrowIfCancellationRequested();
            }
            else
                response = await client.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                string fileName = path;

                using (var inStream = await response.Content.ReadAsStreamAsync())
                using (var outStream = new FileStream(fileName, FileMode.Create))
                {

                    // CopyTo is synchronous, so the copy holds the calling thread for the whole
                    // download.
                    inStream.CopyTo(outStream);
                }
                return fileName;
            }

            await GenerateException(response);
            throw new Exception("Exception not generated?");
        }

        /// <summary>
        /// Takes no cancellation token. HttpCode holds the status enum's name, e.g. "OK" for 200 or
        /// "Created" for 201, not the number.
        /// </summary>
        protected async Task<HttpResponse> PostData(HttpRequestMessage request)
        {
            PopulateHeaders(request, AppID);

            HttpResponseMessage response = await client.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                var httpResponse = new HttpResponse { HttpCode = response.StatusCode.ToString(), Content = await response.Content.ReadAsStringAsync() };

                return httpResponse;
            }

            await GenerateException(response);
            throw new Exception("Exception not generated?");
        }

        #endregion
        /// <summary>
        /// Runs before every send in this class and adds header values on each call. It checks the
        /// network first, so an offline device gets FriendlyWebException before any request goes
        /// out.
        /// </summary>
        public static void PopulateHeaders(HttpRequestMessage request, Applications app)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.None)
                throw new FriendlyWebException("You are not currently connected to a network. Please reconnect.");

            if (string.IsNullOrEmpty(DeviceID))
                DeviceID = DependencyService.Get<IDeviceInfo>()?.GetDeviceID()?.CalculateMD5Hash();

            // MobileData is "True" whenever WiFi is not among the active profiles, which includes
            // a wired-only connection; bool.ToString gives "True" or "False".
            bool mobileData = !Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
            request.Headers.Add("MobileData", mobileData.ToString());
            request.Headers.Add("AppID", ((int)app).ToString());
            request.Headers.Add("DeviceID", DeviceID);
        }
        /// <summary>
        /// Always throws. The subclass hook wins, then a matching Obbezo exception type, then a
        /// status-based exception. If the body is not the expected JSON, the fallback at the end
        /// throws "status - body".
        /// </summary>
        protected async Task GenerateException(HttpResponseMessage response)
        {
            // The raw body is read first so that it is available to the hook and to the
            // last-resort "status - body" message.
            var content = await response.Content.ReadAsStringAsync();

            Exception returnException = null;

            try
            {   
                // A body that is not JSON throws straight into the empty catch. An empty body
                // gives a null errInfo: the hook then receives null, and reading its fields throws
                // into the same catch.
                var errInfo = JsonConvert.DeserializeObject<ResponseError>(content);

                returnException = OnExceptionResponse(errInfo, content);
                // Throwing here lands in the empty catch below, which leaves returnException set,
                // so the throw after the catch rethrows this same exception.
                if (returnException != null)
                    throw returnException;

                // ExceptionMessage wins when it is non-empty; otherwise Message is used, which may
                // itself be null.
                var exceptionMessage = !string.IsNullOrEmpty(errInfo.ExceptionMessage) ? errInfo.ExceptionMessage : errInfo.Message;

                // Types are only instantiated when the name starts with "Obbezo". They need a
                // constructor taking one string; otherwise the outer catch swallows the failure
                // and the generic message is used.
                if (errInfo.ExceptionType != null && errInfo.ExceptionType.StartsWith("Obbezo"))
                {
                    try
                    {
                        // Type.GetType with a name that is not assembly-qualified only looks in
                        // this assembly and the core library, so the loop below searches every
                        // loaded assembly by full name.
                        var exceptionType = Type.GetType(errInfo.ExceptionType);

                        if (exceptionType != null)
                            returnException = (Exception)Activator.CreateInstance(exceptionType, exceptionMessage);

                        if (returnException == null)
                        {
                            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

                            foreach (var assembly in assemblies)
                            {
                                exceptionType = assembly.GetType(errInfo.ExceptionType);

                                if (exceptionType != null)
                                {
                                    returnException = (Exception)Activator.CreateInstance(exceptionType, exceptionMessage);
                                    break;
                                }

                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A failed constructor call or cast goes on to the outer empty catch,
                        // which leaves returnException null, so the "status - body" exception at
                        // the end is thrown.
                        throw;
                    }
                }
                            
                if (returnException == null)
                {
                    // Example with message "m": status 422 gives FriendlyWebException "m (Server
                    // 422)". Status 404 ignores the body and names the request URI. Any other
                    // status, e.g. 500, gives a plain Exception "m (Server 500)".
                    if (response.StatusCode == (HttpStatusCode)422)
                        returnException = new FriendlyWebException($"{exceptionMessage} (Server {(int)response.StatusCode})");
                    else if (response.StatusCode == HttpStatusCode.NotFound)
                        returnException = new NotFound404Exception($"WebAPI Endpoint not found at '{response.RequestMessage.RequestUri}' ({(int)response.StatusCode})");
                    else
                        returnException = new Exception($"{exceptionMessage} (Server {(int)response.StatusCode})");
                }
            }
            catch
            {
            }

            if (returnException != null)
                throw returnException;
            
            throw new Exception(response.StatusCode + " - " + content);
        }

        /// <summary>
        /// Subclass hook. Returning an exception makes GenerateException throw it as is, skipping
        /// the type lookup and status mapping; ex is null when the body was empty.
        /// </summary>
        protected virtual Exception OnExceptionResponse(ResponseError ex, string content)
        {
            return null;
        }

        /// <summary>
        /// Builds an HTTP Basic Authorization value: "user:pass" is encoded as ISO-8859-1 (code
        /// page 28591) and then as Base64, giving "Basic dXNlcjpwYXNz". Characters outside Latin-1
        /// become "?" before encoding.
        /// </summary>
        public static string GetAuthToken(string username, string password)
        {
            var str = username + ":" + password;
            var bytes = Encoding.GetEncoding(28591).GetBytes(str);
            var token = Convert.ToBase64String(bytes);
            return "Basic " + token;
        }
    }
}
