/*
 * A finished-goods booking line for a works order, built on StockQuantityRecord and serialized
 * with short JSON keys. Its setters return early on an unchanged value and otherwise call the
 * inherited OnPropertyChanged. GoodsType and FunctionType are stored locally, with FunctionType
 * starting as Other. The two validation-bin members always report 0 and null, so this record never
 * names a validation bin item.
 */
using System;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models.Stock;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders.Requests
{
    public class WOFinishedItem : StockQuantityRecord
    {
        /// <summary>
        /// Backing field for SiWorksOrderID, which is serialized under "woid".
        /// </summary>
        long _woOperationID;
        [JsonProperty("woid")]
        public long SiWorksOrderID
        {
            get { return _woOperationID; }
            set
            {
                if (_woOperationID == value)
                    return;
                _woOperationID = value;
                OnPropertyChanged();
            }
        }

        decimal _qty;
        [JsonProperty("qty")]
        public decimal QuantityToBook
        {
            get { return _qty; }
            set
            {
                // decimal.Equals ignores scale, so setting 1.00 when the value is 1.0 is treated
                // as no change and raises nothing.
                if (decimal.Equals(_qty, value))
                    return;
                _qty = value;
                OnPropertyChanged();
            }
        }

        bool _complete;
        [JsonProperty("cpe")]
        public bool Complete
        {
            get { return _complete; }
            set
            {
                if (_complete == value)
                    return;
                _complete = value;
                OnPropertyChanged();
            }
        }

        string _binName;
        [JsonProperty("bn")]
        public string BinName
        {
            get { return _binName; }
            set
            {
                if (string.Equals(_binName, value, StringComparison.Ordinal))
                    return;
                _binName = value;
                OnPropertyChanged();
            }

        }

        GoodsTypes _goodsType;
        public override GoodsTypes GoodsType
        {
            get { return _goodsType; }
            set
            {
                if (_goodsType == value)
                    return;
                _goodsType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as FunctionTypes.Other rather than the enum's default value, so an item built
        /// without setting it reports Other.
        /// </summary>
        FunctionTypes _functionType = FunctionTypes.Other;

        public override FunctionTypes FunctionType
        {
            get { return _functionType; }
            set
            {
                if (_functionType == value)
                    return;
                _functionType = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Fixed overrides: this record is never tied to a validation bin item.
        /// </summary>
        public override long ValidationBinItemID => 0;
        public override BinItem ValidationBinItem => null;
    }
}
