/*
 * Describes a stock item read from short JSON keys, covering codes and descriptions, traceability
 * and scanning options, pallet quantities and product-group data. It marks some members with
 * SQLite-net's Ignore attribute, which keeps them out of any table mapped from this class. Derived
 * properties give the traceability rules and a barcode identity built from the item code. The
 * SQLite and JSON exclusions differ from member to member, so check both attributes before moving
 * a field.
 */
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Stock;
using SQLite;
using System.Collections.Generic;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class StockItem
    {
        [JsonProperty("iid")]
        public int ItemID { get; set; }
        [JsonProperty("c")]
        public string Code { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }       
        [JsonProperty("d")]
        public string Description { get; set; }
        /// <summary>
        /// Initialisers survive deserialisation when the key is absent, so a missing multiple reads
        /// as 1 and a missing scan flag reads as required.
        /// </summary>
        [JsonProperty("omsu")]
        public decimal OverrideMultipleOfStockUnit { get; set; } = 1;
        [JsonProperty("rs")]
        public bool RequiresScan { get; set; } = true;      
        [JsonProperty("bit")]
        public BOMItemType BOMItemType { get; set; }
        [JsonProperty("spn")]
        public string SupplierPartNumber { get; set; }
        [JsonProperty("id")]
        public string ItemDescription { get; set; }
        [JsonProperty("tt")]
        public TraceableType TraceableType { get; set; }
        [JsonProperty("adn")]
        public bool AllowDuplicateNumbers { get; set; }
        [JsonProperty("rec")]
        public bool RecordNosOnGoodsReceived { get; set; }
        [JsonProperty("usbd")]
        public bool UsesSellByDate { get; set; }
        [JsonProperty("uubd")]
        public bool UsesUseByDate { get; set; }
        [JsonProperty("uar")]
        public bool UsesAlternateReference { get; set; }
        [JsonProperty("agn")]
        public bool AutoGenerateNo { get; set; }
        [JsonProperty("ir")]
        public bool InspectionRequiredWhenReceive { get; set; }
        [JsonProperty("iqcb")]
        public bool IgnoreQtyForComplexBarcode { get; set; }
        [JsonProperty("dgwp")]
        public bool DontGroupSOLinesWhenPicking { get; set; }
        [JsonProperty("upsuq")]
        public decimal UsualPalletStockUnitQty { get; set; }
        [JsonProperty("upbuq")]
        public decimal UsualPalletBoxUnitQty { get; set; }
        [JsonProperty("osepi")]
        public bool OverrideScanEnforcementForPick { get; set; }
        [JsonProperty("osepa")]
        public bool OverrideScanEnforcementForPack { get; set; }
        [JsonProperty("pgid")]
        public long ProductGroupID { get; set; }
        [JsonProperty("pgn")]
        public string ProductGroup { get; set; }
        /// <summary>
        /// Excluded from both JSON and SQLite mapping, so it is only ever set in code.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<ProductGroupBatchAttribute> ProductGroupBatchAttributes { get; set; }
        [JsonProperty("sie")]
        public bool StockImageExists { get; set; }
        [JsonProperty("ouom")]
        public string OverrideUOMName { get; set; }
        /// <summary>
        /// Any value other than TraceableType.NonTraceable counts as traceable.
        /// </summary>
        [JsonIgnore]
        public bool IsTraceable { get { return TraceableType != TraceableType.NonTraceable; } }
        /// <summary>
        /// For example, a Batch item with AutoGenerateNo false and RecordNosOnGoodsReceived true
        /// needs numbers entered, while turning AutoGenerateNo on or setting the type to
        /// NonTraceable makes this false.
        /// </summary>
        [JsonIgnore]
        public bool SerialEntryRequiredOnReceive { get { return IsTraceable && !AutoGenerateNo && RecordNosOnGoodsReceived; } }
        [JsonProperty("icw")]
        public bool IsEnableCatchWeight { get; set; }
        [JsonProperty("ibw")]
        public bool IsBatchWeightsEnabled { get; set; }
        [JsonProperty("asp")]
        public bool AutoSetPickQuantityToReqQty { get; set; }
        /// <summary>
        /// Only the SQLite attribute is present, so Newtonsoft still reads and writes this list
        /// under its property name, BinItems.
        /// </summary>
        [Ignore]
        public List<BinItem> BinItems { get; set; }
        /// <summary>
        /// Fixed to StockItem for every instance, and together with BarcodeReference it identifies
        /// this item by its Code.
        /// </summary>
        [JsonIgnore]
        public BarcodeType BarcodeType { get { return BarcodeType.StockItem; } }
        [JsonIgnore]
        public string BarcodeReference { get { return Code; } }
        /// <summary>
        /// Excluded from JSON, so it keeps 0 after deserialisation until code sets it.
        /// </summary>
        [JsonIgnore]
        public decimal CartonQuantity { get; set; }
    }
}
