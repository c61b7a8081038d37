// Stands in for the web API server both apps talk to (the back office's Web API): its host, the
// endpoints every app shares (Home/Ping, Xam/GetCompanies) and the start used by `dotnet run` and
// by tests that start it in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public static class Program
    {
        /// <summary>
        /// Listens where --urls says (default http://127.0.0.1:5080); --seed names another seed file.
        /// </summary>
        public static void Main(string[] args)
        {
            var seedArg = Array.IndexOf(args, "--seed");
            var seedPath = seedArg >= 0 && seedArg + 1 < args.Length ? args[seedArg + 1] : null;
            if (seedArg >= 0)
                args = args.Where((a, i) => i != seedArg && i != seedArg + 1).ToArray();
            var store = Store.Load(seedPath);
            var app = WebApiServer.Build(args, store, quiet: false);
            if (!args.Any(a => a.StartsWith("--urls")) && Environment.GetEnvironmentVariable("ASPNETCORE_URLS") == null)
                app.Urls.Add("http://127.0.0.1:5080");
            app.Run();
        }
    }

    /// <summary>
    /// A server started in-process: its base address (with the real port) and its data.
    /// </summary>
    public sealed class RunningServer : IAsyncDisposable
    {
        private readonly WebApplication app;

        internal RunningServer(WebApplication app, Store store, string baseUrl)
        {
            this.app = app;
            Store = store;
            BaseUrl = baseUrl;
        }

        /// <summary>For example http://127.0.0.1:41234/</summary>
        public string BaseUrl { get; }

        /// <summary>The address the apps are given: BaseUrl + "api/".</summary>
        public string ApiUrl => BaseUrl + "api/";

        public Store Store { get; }

        public async Task StopAsync()
        {
            await app.StopAsync();
        }

        public async ValueTask DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }
    }

    public static partial class WebApiServer
    {
        /// <summary>
        /// Starts the server on the given address (port 0 picks a free one) with the data of the seed
        /// file (default: seed.json beside the assembly).
        /// </summary>
        public static async Task<RunningServer> StartAsync(string url = "http://127.0.0.1:0", string seedPath = null)
        {
            var store = Store.Load(seedPath);
            var app = Build(new string[0], store, quiet: true);
            app.Urls.Clear();
            app.Urls.Add(url);
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, store, address.TrimEnd('/') + "/");
        }

        public static WebApplication Build(string[] args, Store store, bool quiet)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(WebApiServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            if (!quiet)
            {
                builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
                builder.Logging.AddFilter("WebApi", LogLevel.Information);
            }
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            // The apps may be given the server's address with its virtual directory, as the SFDC
            // connection page builds it (http://server/Obbezo.Sage200.WebAPI/api/).
            app.UsePathBase("/Obbezo.Sage200.WebAPI");
            app.UseRouting();
            var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("WebApi");
            app.Use(async (context, next) =>
            {
                await next();
                log.LogInformation("{Method} {Path}{Query} -> {Status}", context.Request.Method, context.Request.Path, context.Request.QueryString, context.Response.StatusCode);
            });

            MapCommon(app);
            SmEndpoints.Map(app);
            MapOtherApps(app);

            // Unknown addresses answer as the Web API does, with a JSON message, so the apps see a
            // 404 they can tell apart (NotFound404Exception) from a broken reply.
            app.MapFallback(context => Api.WriteError(context, 404,
                $"No HTTP resource was found that matches the request URI '{context.Request.Path}{context.Request.QueryString}'.", null));
            return app;
        }

        /// <summary>Endpoints of the other apps (SFDC) are added here by their own file.</summary>
        static partial void MapOtherApps(WebApplication app);

        private static void MapCommon(WebApplication app)
        {
            // The apps' reachability probe: a live server refuses the anonymous probe.
            app.MapMethods("/Home/Ping", new[] { "GET", "POST" }, context =>
                Api.WriteError(context, 401, Api.Unauthorized, null));

            var xam = app.MapGroup("/api/Xam");
            xam.MapGet("/GetCompanies", context => Api.Run(context, call =>
            {
                call.RequireWebCredential();
                return new JObject
                {
                    ["au"] = true,
                    ["me"] = "",
                    ["co"] = new JArray(call.Store.Companies.Select(c => new JObject { ["na"] = c.Name, ["no"] = c.Number }))
                };
            }));
        }
    }
}
