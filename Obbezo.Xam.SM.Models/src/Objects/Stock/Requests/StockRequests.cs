using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Objects.Stock.Requests
{
    /// <summary>
    /// A serial or batch quantity sent with a stock request.
    /// </summary>
    public class Serial
    {
        public string ID { get; set; }
        public decimal Quantity { get; set; }
        public long TraceableBinItemID { get; set; }
        public long TraceableItemID { get; set; }
    }

    /// <summary>
    /// Stock taken from a warehouse and used on an appointment.
    /// </summary>
    public class BookWarehouseItemRequest
    {
        public long ObbezoAppointmentID { get; set; }
        public long StockItemID { get; set; }
        public long WarehouseID { get; set; }
        public decimal Quantity { get; set; }
        public long EquipmentID { get; set; }
        public List<Serial> Serials { get; set; }
    }

    /// <summary>
    /// What was done with stock allocated to a case: used on it, or kept on the vehicle.
    /// </summary>
    public class ActionAllocatedItemRequest
    {
        public enum Actions
        {
            UseItemOnCase = 0,
            UseItemOnCar = 1
        }

        public string GUID { get; set; }
        public long ObbezoAppointmentID { get; set; }
        public decimal Quantity { get; set; }
        public long EquipmentID { get; set; }
        public List<Serial> Serials { get; set; }
        public long SiJCEmpID { get; set; }
        public Actions Action { get; set; }
        public long SiSMStockAvailableForCaseID { get; set; }
        public long StockItemID { get; set; }
    }

    /// <summary>
    /// Message names sent when stock changes are queued.
    /// </summary>
    public static class MessageType
    {
        public const string SyncItemAdded = Context.MessageKeys.SyncItemAdded;
    }
}
