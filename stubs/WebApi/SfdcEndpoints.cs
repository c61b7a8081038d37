// Stands in for the back office Web API's SFDC controllers: the addresses (under /api/) the SFDC
// app's RestService calls before a user has logged in, each handing its request to the SFDC data
// of the company in its companyID.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace WebApi
{
    public static partial class WebApiServer
    {
        static partial void MapOtherApps(WebApplication app) => SfdcEndpoints.Map(app);
    }

    /// <summary>
    /// An SFDC request: the call and the data of its company.
    /// </summary>
    public sealed class SfdcCall
    {
        private SfdcCall(ApiCall call, SfdcCompanyData data)
        {
            Call = call;
            Data = data;
        }

        public ApiCall Call { get; }
        public SfdcCompanyData Data { get; }

        /// <summary>A call made before a login: it carries the app's default web credential.</summary>
        public static SfdcCall NoLogin(ApiCall call)
        {
            call.RequireWebCredential();
            return new SfdcCall(call, call.Store.Sfdc.Company(call.CompanyID));
        }

        /// <summary>A call of a logged-in user: it carries the API credential the app logs in with.</summary>
        public static SfdcCall LoggedIn(ApiCall call)
        {
            var (username, password) = call.BasicCredentials();
            var credential = call.Store.Sfdc.ApiCredential;
            if (username == null || username != credential.Username || password != credential.Password)
                throw new ApiError(401, Api.Unauthorized);
            return new SfdcCall(call, call.Store.Sfdc.Company(call.CompanyID));
        }

        public int QueryInt(string name) => checked((int)Call.QueryLong(name));
    }

    public static class SfdcEndpoints
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            var settings = app.MapGroup("/api/SFDCSettings");
            Get(settings, "/GetSettings", SfdcCall.NoLogin, c => c.Data.GetSettings());
            Get(settings, "/CheckVersion", SfdcCall.NoLogin, c =>
                c.Call.Store.Sfdc.CheckVersion(c.QueryInt("versionMajor"), c.QueryInt("versionInterim"), c.QueryInt("versionHotfix")));

            var account = app.MapGroup("/api/SFDCAccount");
            Get(account, "/GetEmployee", SfdcCall.NoLogin, c => c.Data.GetEmployee(c.Call.Query("pin")));

            var attendance = app.MapGroup("/api/SFDCAttendance");
            Get(attendance, "/GetFireList", SfdcCall.NoLogin, c => c.Data.GetFireList());
            Get(attendance, "/GetLocations", SfdcCall.NoLogin, c => c.Data.Locations);
            Get(attendance, "/GetReasons", SfdcCall.NoLogin, c => c.Data.Reasons);
            Get(attendance, "/GetAutoClockOutReason", SfdcCall.NoLogin, c => c.Data.AutoClockOutReasons);

            var jobCosting = app.MapGroup("/api/SFDCJobCosting");
            Get(jobCosting, "/GetProjects", SfdcCall.NoLogin, c => c.Data.GetProjects());
            Get(jobCosting, "/GetProjectItems", SfdcCall.NoLogin, c => c.Data.GetProjectItems(c.Call.QueryLong("projectID")));
            SfdcJobCostingEndpoints.Map(app);

            var operations = app.MapGroup("/api/SFDCOperations");
            Get(operations, "/GetStopReasons", SfdcCall.LoggedIn, c => c.Data.StopReasons);

            SfdcOperationEndpoints.Map(app);
            SfdcProductionEndpoints.Map(app);
        }

        private static void Get(RouteGroupBuilder group, string pattern, Func<ApiCall, SfdcCall> from, Func<SfdcCall, object> handler) =>
            group.MapGet(pattern, context => Api.Run(context, call => handler(from(call))));
    }

    /// <summary>Routes of the SFDC endpoint files that a logged-in user calls.</summary>
    internal static class SfdcRoutes
    {
        internal static void Get(RouteGroupBuilder group, string pattern, Func<SfdcCall, object> handler) =>
            group.MapGet(pattern, context => Api.Run(context, call => handler(SfdcCall.LoggedIn(call))));

        internal static void Post(RouteGroupBuilder group, string pattern, Func<SfdcCall, object> handler) =>
            group.MapPost(pattern, context => Api.Run(context, call => handler(SfdcCall.LoggedIn(call))));
    }
}
