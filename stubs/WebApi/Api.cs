// Stands in for the back office Web API's request plumbing: JSON in and out with Newtonsoft (the
// apps' conventions), HTTP Basic credentials, and errors in the shape the apps read
// ({Message, ExceptionMessage, ExceptionType}; 401 bad credentials, 404 unknown id, 422 a broken rule).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    /// <summary>
    /// A refused request: the status and the message sent back.
    /// </summary>
    public class ApiError : Exception
    {
        public ApiError(int status, string message, string exceptionType = null) : base(message)
        {
            Status = status;
            ExceptionType = exceptionType;
        }

        public int Status { get; }
        public string ExceptionType { get; }

        public static ApiError NotFound(string message) => new ApiError(404, message, "System.Collections.Generic.KeyNotFoundException");
        public static ApiError Rule(string message) => new ApiError(422, message, "System.ComponentModel.DataAnnotations.ValidationException");
        public static ApiError Forbidden(string message) => new ApiError(403, message, "System.UnauthorizedAccessException");
        public static ApiError BadRequest(string message) => new ApiError(400, message, "System.ArgumentException");
    }

    /// <summary>
    /// One request being handled: the store, the query, the headers, the JSON body or the uploaded
    /// form, and the caller's credentials.
    /// </summary>
    public sealed class ApiCall
    {
        internal ApiCall(HttpContext context, Store store, JToken body, IFormCollection form)
        {
            Context = context;
            Store = store;
            Body = body;
            Form = form;
        }

        public HttpContext Context { get; }
        public Store Store { get; }
        public JToken Body { get; }
        public IFormCollection Form { get; }

        /// <summary>Scheme and host the caller used, e.g. http://127.0.0.1:5080</summary>
        public string Origin => $"{Context.Request.Scheme}://{Context.Request.Host}";

        public JObject BodyObject => Body as JObject ?? throw ApiError.BadRequest("A JSON object body is required.");

        public string Query(string name)
        {
            var value = Context.Request.Query[name];
            return value.Count == 0 ? null : value[0];
        }

        public long QueryLong(string name)
        {
            var text = Query(name);
            if (string.IsNullOrEmpty(text))
                throw ApiError.BadRequest($"The parameter '{name}' is required.");
            if (!long.TryParse(text, out var value))
                throw ApiError.BadRequest($"The parameter '{name}' must be a number.");
            return value;
        }

        public string Header(string name)
        {
            var value = Context.Request.Headers[name];
            return value.Count == 0 ? null : value[0];
        }

        /// <summary>The companyID query parameter every logged-in request carries.</summary>
        public int CompanyID
        {
            get
            {
                var text = Query("companyID");
                return int.TryParse(text, out var id) ? id : 0;
            }
        }

        /// <summary>
        /// The user name and password of the HTTP Basic Authorization header (ISO-8859-1), or nulls.
        /// </summary>
        public (string Username, string Password) BasicCredentials()
        {
            var header = Header("Authorization");
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return (null, null);
            try
            {
                var text = Encoding.Latin1.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                var colon = text.IndexOf(':');
                return colon < 0 ? (null, null) : (text.Substring(0, colon), text.Substring(colon + 1));
            }
            catch (FormatException)
            {
                return (null, null);
            }
        }

        /// <summary>Calls that the apps authorise with the default web credential.</summary>
        public void RequireWebCredential()
        {
            var (username, password) = BasicCredentials();
            if (username != Store.WebCredential.Username || password != Store.WebCredential.Password)
                throw new ApiError(401, Api.Unauthorized);
        }
    }

    public static class Api
    {
        public const string Unauthorized = "Authorization has been denied for this request.";

        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.DateTime,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind
        };

        /// <summary>
        /// Reads the body (JSON, or a multipart form), runs the handler under the store's lock and
        /// writes its result as JSON; an ApiError becomes its status and message.
        /// </summary>
        public static async Task Run(HttpContext context, Func<ApiCall, object> handler)
        {
            var store = context.RequestServices.GetRequiredService<Store>();
            try
            {
                JToken body = null;
                IFormCollection form = null;
                if (context.Request.HasFormContentType)
                {
                    form = await context.Request.ReadFormAsync();
                }
                else if (context.Request.ContentLength != 0 && !HttpMethods.IsGet(context.Request.Method))
                {
                    string text;
                    using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                        text = await reader.ReadToEndAsync();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        try
                        {
                            using (var json = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.DateTime })
                                body = JToken.ReadFrom(json);
                        }
                        catch (JsonException e)
                        {
                            throw ApiError.BadRequest("The body is not valid JSON: " + e.Message);
                        }
                    }
                }

                // The reply is turned into its own JSON copy before the lock is let go, so no other
                // request changes the records while they are written out.
                object result;
                lock (store.Gate)
                {
                    result = handler(new ApiCall(context, store, body, form));
                    if (!(result is IResult))
                        result = Wire(result as JToken ?? (result == null ? JValue.CreateNull() : JToken.FromObject(result)));
                }

                if (result is IResult custom)
                {
                    await custom.ExecuteAsync(context);
                    return;
                }
                await WriteJson(context, 200, result);
            }
            catch (ApiError e)
            {
                await WriteError(context, e.Status, e.Message, e.ExceptionType);
            }
        }

        public static Task WriteJson(HttpContext context, int status, object value)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            var token = value as JToken ?? (value == null ? JValue.CreateNull() : JToken.FromObject(value));
            return context.Response.WriteAsync(Wire(token).ToString(Formatting.None));
        }

        public static Task WriteError(HttpContext context, int status, string message, string exceptionType)
        {
            var error = new JObject { ["Message"] = message };
            if (status != 401 && status != 404)
            {
                error["ExceptionMessage"] = message;
                error["ExceptionType"] = exceptionType;
            }
            return WriteJson(context, status, error);
        }

        /// <summary>
        /// A copy without the server's own fields (names starting with "_"), which no app model has.
        /// </summary>
        public static JToken Wire(JToken token)
        {
            var copy = token.DeepClone();
            if (copy is JContainer container)
                foreach (var property in container.DescendantsAndSelf().OfType<JObject>().SelectMany(o => o.Properties()).Where(p => p.Name.StartsWith("_")).ToList())
                    property.Remove();
            return copy;
        }
    }

    /// <summary>
    /// Reading and writing the fields of the stored JSON records.
    /// </summary>
    public static class JsonFields
    {
        public static long Long(this JObject o, string key)
        {
            var t = o[key];
            return t == null || t.Type == JTokenType.Null ? 0 : t.Value<long>();
        }

        public static long? LongOrNull(this JObject o, string key)
        {
            var t = o[key];
            return t == null || t.Type == JTokenType.Null ? (long?)null : t.Value<long>();
        }

        public static decimal Dec(this JObject o, string key)
        {
            var t = o[key];
            return t == null || t.Type == JTokenType.Null ? 0m : t.Value<decimal>();
        }

        public static string Str(this JObject o, string key)
        {
            var t = o[key];
            return t == null || t.Type == JTokenType.Null ? null : t.Value<string>();
        }

        public static bool Bool(this JObject o, string key)
        {
            var t = o[key];
            return t != null && t.Type != JTokenType.Null && t.Value<bool>();
        }

        public static DateTime? Date(this JObject o, string key)
        {
            var t = o[key];
            if (t == null || t.Type == JTokenType.Null)
                return null;
            if (t.Type == JTokenType.Date)
                return t.Value<DateTime>();
            return DateTime.TryParse(t.Value<string>(), out var d) ? d : (DateTime?)null;
        }

        /// <summary>The array under the key, created empty when missing.</summary>
        public static JArray Array(this JObject o, string key)
        {
            if (o[key] is JArray a)
                return a;
            a = new JArray();
            o[key] = a;
            return a;
        }

        public static IEnumerable<JObject> Objects(this JObject o, string key) => o.Array(key).OfType<JObject>();

        public static IEnumerable<long> Longs(this JObject o, string key) =>
            o[key] is JArray a ? a.Where(t => t.Type != JTokenType.Null).Select(t => t.Value<long>()) : Enumerable.Empty<long>();

        /// <summary>One more than the largest value of the key among the records.</summary>
        public static long NextId(this IEnumerable<JObject> records, string key) =>
            records.Select(r => r.Long(key)).DefaultIfEmpty(0).Max() + 1;
    }
}
