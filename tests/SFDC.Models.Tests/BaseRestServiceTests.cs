/*
 * Tests BaseRestService through a subclass that puts an HttpClient over a fake handler and returns
 * a fixed login, so no network is reached. The tests check how GET requests are built: the URL,
 * the companyID query parameter, and the Authorization and ModuleID headers. They also check which
 * headers sending adds, how JSON bodies are read, and how error statuses and bodies become
 * exception types and messages. The constructor sets up TestPlatform and registers IDeviceInfo
 * with DependencyService before each test, because the expected DeviceID header is derived from
 * that device ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;
using Xunit;

namespace SFDC.Models.Tests
{
    public class BaseRestServiceTests
    {
        /// <summary>
        /// Returned by both login getters. Targets are appended to WebAPIURL, and CompanyID 7
        /// becomes the companyID parameter unless the caller passes one.
        /// </summary>
        private class Login : IObbezoWebCredential
        {
            public string AuthToken { get; set; } = "Basic user-token";
            public string WebAPIURL { get; set; } = "http://127.0.0.1:5000/api/";
            public int CompanyID { get; set; } = 7;
            public long UserID { get; set; }
        }

        private class DeviceInfo : IDeviceInfo
        {
            public string GetDeviceID() => "device-42";
            public string GetPackageName() => "test";
        }

        /// <summary>Answers every request with the set status and body, keeping the request.</summary>
        private class Handler : HttpMessageHandler
        {
            /// <summary>
            /// Tests set these fields before sending. Last holds the request as it was sent, so
            /// headers added while sending can be checked.
            /// </summary>
            public HttpStatusCode Status = HttpStatusCode.OK;
            public string Body = "{}";
            public HttpRequestMessage Last;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Last = request;
                return Task.FromResult(new HttpResponseMessage(Status) { Content = new StringContent(Body), RequestMessage = request });
            }
        }

        private class Service : BaseRestService
        {
            private readonly IObbezoWebCredential _login;

            public Service(HttpMessageHandler handler, IObbezoWebCredential login)
            {
                // client is the field of BaseRestService that sends requests, so every request
                // goes through the given handler.
                client = new HttpClient(handler);
                _login = login;
            }

            public override Applications AppID => Applications.SFDC;
            protected override IObbezoWebCredential GetCurrentUserLoginSync() => _login;
            protected override Task<IObbezoWebCredential> GetCurrentUserLogin() => Task.FromResult(_login);

            /// <summary>
            /// These wrappers expose the protected request builders and RequestData to the tests.
            /// </summary>
            public HttpRequestMessage Get(string target, Dictionary<string, string> parameters, string moduleID = null) =>
                CreateGetRequest(target, parameters, ModuleID: moduleID);
            public HttpRequestMessage GetNoLogin(string target, Dictionary<string, string> parameters) => CreateGetRequestNoLogin(target, parameters);
            public Task<T> Request<T>(HttpRequestMessage request) => RequestData<T>(request);
        }

        public BaseRestServiceTests()
        {
            TestPlatform.Ensure();
            DependencyService.RegisterSingleton<IDeviceInfo>(new DeviceInfo());
        }

        [Fact]
        public void Requests_take_url_company_and_token_from_the_login()
        {
            var service = new Service(new Handler(), new Login());

            var request = service.Get("WorksOrder/Find", new Dictionary<string, string> { { "search", "A B&C" } }, "WO");
            // The space becomes "+" and "&" becomes "%26", and companyID=7 from the login follows
            // the given parameters.
            Assert.Equal("http://127.0.0.1:5000/api/WorksOrder/Find?search=A+B%26C&companyID=7", request.RequestUri.AbsoluteUri);
            Assert.Equal("Basic user-token", request.Headers.GetValues("Authorization").Single());
            Assert.Equal("WO", request.Headers.GetValues("ModuleID").Single());

            // A companyID among the parameters is not added twice.
            request = service.Get("x", new Dictionary<string, string> { { "companyID", "3" } });
            Assert.Equal("http://127.0.0.1:5000/api/x?companyID=3", request.RequestUri.AbsoluteUri);

            // Without a login: company 1 and the application's own token.
            request = service.GetNoLogin("http://127.0.0.1:5000/api/Companies", null);
            Assert.Equal("http://127.0.0.1:5000/api/Companies?companyID=1", request.RequestUri.AbsoluteUri);
            Assert.Equal(BaseRestService.GetAuthToken("YOUR_WEB_AUTH_KEY", "YOUR_WEB_AUTH_PASSWORD"), request.Headers.GetValues("Authorization").Single());
        }

        [Fact]
        public async Task Sending_adds_app_and_device_headers_and_reads_json()
        {
            var handler = new Handler { Body = "{\"a\":5}" };
            var service = new Service(handler, new Login());

            var result = await service.Request<Dictionary<string, int>>(service.Get("x", null));

            Assert.Equal(5, result["a"]);
            // The test expects "3" for Applications.SFDC.
            Assert.Equal("3", handler.Last.Headers.GetValues("AppID").Single());
            // DeviceID is the MD5 of the device ID's ASCII bytes, written as 32 upper-case hex
            // digits.
            var md5 = string.Concat(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("device-42")).Select(b => b.ToString("X2")));
            Assert.Equal(md5, handler.Last.Headers.GetValues("DeviceID").Single());
            // Only checks that exactly one MobileData header is present; its value is not
            // compared.
            Assert.Single(handler.Last.Headers.GetValues("MobileData"));
        }

        /// <summary>
        /// Each case maps a status and body to an exception type and message. 422 gives Message
        /// plus "(Server 422)". 404 gives a NotFound404Exception that quotes the full URL. A 500
        /// whose ExceptionType names FriendlyWebException gives that type with ExceptionMessage. A
        /// 500 with only Message gives a plain Exception. A body that is not JSON gives the status
        /// name followed by the raw body.
        /// </summary>
        [Theory]
        [InlineData(422, "{\"Message\":\"Too many\"}", typeof(FriendlyWebException), "Too many (Server 422)")]
        [InlineData(404, "{\"Message\":\"x\"}", typeof(NotFound404Exception), "WebAPI Endpoint not found at 'http://127.0.0.1:5000/api/x?companyID=7' (404)")]
        [InlineData(500, "{\"Message\":\"m\",\"ExceptionMessage\":\"Operation locked\",\"ExceptionType\":\"Obbezo.Xam.SFDC.Models.Classes.FriendlyWebException\"}", typeof(FriendlyWebException), "Operation locked")]
        [InlineData(500, "{\"Message\":\"boom\"}", typeof(Exception), "boom (Server 500)")]
        [InlineData(500, "not json", typeof(Exception), "InternalServerError - not json")]
        public async Task Error_responses_become_exceptions(int status, string body, Type expected, string message)
        {
            var service = new Service(new Handler { Status = (HttpStatusCode)status, Body = body }, new Login());

            var ex = await Assert.ThrowsAnyAsync<Exception>(() => service.Request<object>(service.Get("x", null)));

            // The exact type is compared, so a subclass does not pass the plain Exception cases.
            Assert.Equal(expected, ex.GetType());
            Assert.Equal(message, ex.Message);
        }
    }
}
