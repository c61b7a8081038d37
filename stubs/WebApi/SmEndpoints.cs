// Stands in for the back office Web API's SM controllers: the addresses (under /api/) the SM app's
// UnitOfWork calls, each handing its request to the SM data of the caller's company.
using System;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;

namespace WebApi
{
    /// <summary>
    /// A logged-in SM request: the call, the engineer whose credentials it carries and their
    /// company's data.
    /// </summary>
    public sealed class SmCall
    {
        private SmCall(ApiCall call, SmUser user, SmCompanyData data)
        {
            Call = call;
            User = user;
            Data = data;
        }

        public ApiCall Call { get; }
        public SmUser User { get; }
        public SmCompanyData Data { get; }

        public static SmCall From(ApiCall call)
        {
            var user = call.Store.Sm.Authenticate(call);
            return new SmCall(call, user, call.Store.Sm.Company(user.CompanyID));
        }
    }

    public static class SmEndpoints
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            var account = app.MapGroup("/api/SMAppAccount");
            // A refused login answers with the message the app shows ("Login Failed").
            account.MapGet("/Login", context => Api.Run(context, call =>
            {
                var (username, password) = call.BasicCredentials();
                var user = username == null ? null : call.Store.Sm.User(call.CompanyID, username);
                if (user == null || user.Password != password || call.Store.Sm.Company(call.CompanyID) == null)
                    return JsonString(401, "Invalid username or password for this company.");
                return call.Store.Sm.Company(call.CompanyID).LoginResult(user);
            }));
            Get(account, "/CheckAuthenticationPin", c => c.Data.CheckAuthenticationPin(c.User, c.Call.Query("pin")));
            Get(account, "/GetAuthenticationGuid", c => c.Data.GetAuthenticationGuid(c.User, c.Call.Query("storedAuthGuid")));

            var data = app.MapGroup("/api/SMAppData");
            Get(data, "/GetFullDataForEmployee", c => c.Data.FullDataForEmployee(c.User, c.Call.QueryLong("empID"), c.Call.Origin));
            Get(data, "/GetOptions", c => c.Data.GetOptions());
            Get(data, "/GetTrackingStatuses", c => c.Data.TrackingStatuses);

            var appointments = app.MapGroup("/api/SMAppAppointments");
            Get(appointments, "/GetAppointmentQuestionLists", c => c.Data.AppointmentQuestions);
            Post(appointments, "/PostTimeBooking", c => c.Data.PostTimeBooking(c.User, c.Call.BodyObject));
            Post(appointments, "/ArrivalSignature", c => c.Data.ArrivalSignature(c.User, c.Call.BodyObject));
            Post(appointments, "/UpdateDepartureData", c => c.Data.UpdateDepartureData(c.User, c.Call.BodyObject));
            Post(appointments, "/WorkLog", c => c.Data.WorkLog(c.User, c.Call.BodyObject));
            Post(appointments, "/PostAppointmentQuestions", c => c.Data.PostAppointmentQuestions(c.User, c.Call.BodyObject));
            Post(appointments, "/PostEquipmentReport", c => c.Data.PostEquipmentReport(c.User, c.Call.BodyObject));

            var stock = app.MapGroup("/api/SMAppStock");
            Get(stock, "/GetAllocatedWarehouseItems", c => c.Data.AllocatedWarehouseItems(c.User, c.Call.QueryLong("SiJcEmpID")));
            Get(stock, "/GetStockTransfersByEmployee", c => c.Data.StockTransfersByEmployee(c.User, c.Call.Header("empID")));
            Get(stock, "/GetWHItems", c => c.Data.WarehouseDownload(c.User, c.Call.Header("empID")));
            Get(stock, "/GetWarehouses", c => c.Data.GetWarehouses());
            Get(stock, "/SearchStockList", c => c.Data.SearchStockList(c.Call.Query("searchString")));
            Get(stock, "/GetWarehouseItems", c => c.Data.WarehouseItems(c.Call.QueryLong("warehouseID"), all: false));
            Get(stock, "/GetAllWarehouseItems", c => c.Data.WarehouseItems(c.Call.QueryLong("warehouseID"), all: true));
            Post(stock, "/BookWarehouseItem", c => c.Data.BookWarehouseItem(c.User, c.Call.BodyObject));
            Post(stock, "/ActionAllocatedItem", c => c.Data.ActionAllocatedItem(c.User, c.Call.BodyObject));
            Post(stock, "/AllocateStockToCase", c => c.Data.AllocateStockToCase(c.User, c.Call.BodyObject));

            var transfers = app.MapGroup("/api/SMAppStockTransfer");
            Post(transfers, "/ReceiveStockTransfer", c => c.Data.ReceiveStockTransfer(c.User, c.Call.QueryLong("stockTransferID")));

            var equipment = app.MapGroup("/api/SMAppEquipment");
            Get(equipment, "/GetEquipmentQuestionLists", c =>
            {
                SmCompanyData.RequireSelf(c.User, c.Call.Header("empID"));
                return c.Data.EquipmentQuestions;
            });
            Get(equipment, "/GetEquipmentQuestionWorkflows", c => c.Data.Workflows);
            Get(equipment, "/GetServiceTypes", c => c.Data.ServiceTypes);
            Get(equipment, "/GetObbezoEquipmentsByCustomer", c => c.Data.EquipmentsByCustomer(c.Call.QueryLong("customerID"), c.Call.Query("searchString")));
            Get(equipment, "/GetEquipmentAppointmentHistory", c => c.Data.EquipmentHistory(c.Call.QueryLong("equipmentID"), c.Call.QueryLong("currentAptID")));
            Post(equipment, "/AddEquipmentToCase", c => c.Data.AddEquipmentToCase(c.User, c.Call.BodyObject));
            Post(equipment, "/RemoveEquipmentFromCase", c => c.Data.RemoveEquipmentFromCase(c.User, c.Call.BodyObject));

            var cases = app.MapGroup("/api/SMAppCases");
            Post(cases, "/AddUpdateTrackingNote", c => c.Data.AddUpdateTrackingNote(c.User, c.Call.BodyObject));
            Post(cases, "/CreateAdHocCase", c => c.Data.CreateAdHocCase(c.User, c.Call.BodyObject));

            var attachments = app.MapGroup("/api/SMAppAttachmentUpload");
            Post(attachments, "/UploadCaseAttachment", c => c.Data.UploadCaseAttachment(c.User, c.Call.QueryLong("caseID"), c.Call.Form, c.Call.Origin));
            // The address put in each attachment's AccessPath; the image cache fetches it without
            // credentials.
            attachments.MapGet("/DownloadCaseAttachment", context => Api.Run(context, call =>
                (call.Store.Sm.Company(call.CompanyID) ?? throw ApiError.NotFound($"Company {call.CompanyID} was not found."))
                    .DownloadAttachment(call.QueryLong("attachmentID"))));

            var location = app.MapGroup("/api/SMAppLocation");
            Post(location, "/LogEmployeeLocation", c => c.Data.LogEmployeeLocation(c.User, c.Call.BodyObject));

            // The teams list, under the name of the data download and of the older change download.
            Get(app.MapGroup("/api/ObbezoTeam"), "/GetObbezo_Team", c => c.Data.Teams);
            Get(app.MapGroup("/api/SMAppTeams"), "/GetObbezoTeams", c => c.Data.Teams);
        }

        private static void Get(RouteGroupBuilder group, string pattern, Func<SmCall, object> handler) =>
            group.MapGet(pattern, context => Api.Run(context, call => handler(SmCall.From(call))));

        private static void Post(RouteGroupBuilder group, string pattern, Func<SmCall, object> handler) =>
            group.MapPost(pattern, context => Api.Run(context, call => handler(SmCall.From(call))));

        private static IResult JsonString(int status, string text) =>
            Results.Content(JsonConvert.ToString(text), "application/json; charset=utf-8", Encoding.UTF8, status);
    }
}
