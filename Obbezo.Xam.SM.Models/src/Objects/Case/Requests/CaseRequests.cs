using System;
using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Objects.Case.Requests
{
    /// <summary>
    /// Stock allocated to a case; found stock carries the reason it was found.
    /// </summary>
    public class AllocateStockToCaseRequest
    {
        public string GUID { get; set; }
        public bool FoundStock { get; set; }
        public string FoundStockReason { get; set; }
        public long CaseID { get; set; }
        public decimal Quantity { get; set; }
        public List<Stock.Requests.Serial> Serials { get; set; }
        public long StockItemID { get; set; }
    }

    /// <summary>
    /// Where the employee was at a moment.
    /// </summary>
    public class EmployeeLocation
    {
        public long EmployeeID { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public DateTime Time { get; set; }
    }
}
