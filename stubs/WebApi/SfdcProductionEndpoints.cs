// Stands in for the back office Web API's SFDC controllers a logged-in shop floor user calls for
// attendance, the current works orders and finding one, the operations on a user's work-to list,
// material lines, finished items and stock (the addresses under /api/ of the app's RestService),
// each on the data of the company in its companyID.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using static WebApi.SfdcRoutes;

namespace WebApi
{
    public static class SfdcProductionEndpoints
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            var attendance = app.MapGroup("/api/SFDCAttendance");
            Get(attendance, "/GetAttendance", c => c.Data.GetAttendance(c.Call.QueryLong("userID")));
            Post(attendance, "/ClockInUser", c => c.Data.ClockIn(c.Call.QueryLong("userID"), c.Call.Query("locationID")));
            Post(attendance, "/ClockOutUser", c => c.Data.ClockOut(c.Call.BodyObject));

            // The user's activity, an operation by barcode and a works order with its operations
            // are answered by SfdcOperationEndpoints, on the same works orders.
            var operations = app.MapGroup("/api/SFDCOperations");
            Get(operations, "/FindUserOperations", c => c.Data.FindUserOperations(c.Call.QueryLong("userID")));

            var worksOrders = app.MapGroup("/api/SFDCWorksOrders");
            Get(worksOrders, "/GetCurrentWorkOrders", c => c.Data.GetCurrentWorkOrders(c.QueryInt("indexNo")));
            Get(worksOrders, "/FindWorksOrder", c => c.Data.FindWorksOrder(c.Call.Query("searchString")));
            Get(worksOrders, "/GetAllocatedBinItems", c => c.Data.Production.GetAllocatedBinItems(c.Call.QueryLong("worksOrderLineID")));
            Post(worksOrders, "/IssueAllocatedWorksOrderLine", c => { c.Data.Production.IssueAllocatedWorksOrderLine(c.Call.BodyObject); return null; });
            Post(worksOrders, "/AddOrUpdateComponentWorksOrderLine", c => c.Data.Production.AddOrUpdateComponentWorksOrderLine(c.Call.BodyObject));
            Post(worksOrders, "/PostFinishedItems", c => { c.Data.Production.PostFinishedItems(c.Call.BodyObject); return null; });

            var stock = app.MapGroup("/api/SFDCStock");
            Get(stock, "/GetMaterialDetails", c => c.Data.Production.GetMaterialDetails());
            Get(stock, "/GetStockItem", c => c.Data.Production.GetStockItem(c.Call.QueryLong("stockItemID")));
            Get(stock, "/GetStockItemByBarcode", c => c.Data.Production.GetStockItemByBarcode(c.Call.Query("barcode")));
            Get(stock, "/GetStockItemWarehouses", c => c.Data.Production.GetStockItemWarehouses(c.Call.QueryLong("stockItemID")));
            Get(stock, "/GetBinItems", c => c.Data.Production.GetBinItems(c.Call.QueryLong("stockItemID"), c.Call.QueryLong("warehouseID")));
            Get(stock, "/GetFinishedItemBinItems", c => c.Data.Production.GetFinishedItemBinItems(c.Call.QueryLong("stockItemID"), c.Call.Query("warehouseName")));
            Get(stock, "/GetTraceableItems", c => c.Data.Production.GetTraceableItems(
                c.Call.QueryLong("stockItemID"), c.Call.Query("binName"), c.Call.QueryLong("warehouseID"), c.Call.Query("allocationIDs")));
        }
    }
}
