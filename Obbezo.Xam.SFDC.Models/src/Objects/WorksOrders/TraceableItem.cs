/*
 * Represents one traceable stock unit, identified by IdentificationNo and held in a bin, for
 * Xamarin.Forms binding and for JSON exchange under short keys. Every setter returns early when
 * the value is unchanged. Otherwise it raises PropertyChanged for itself and for each derived
 * property that reads it, such as QuantityInStock, ShowUseByDate, AttributesExist or
 * DecreaseQuantityCommand. Batch attributes come from either non-default constructor, and each is
 * watched so that editing one refreshes AllCompulsoryAttributesHaveValues. The two commands change
 * QuantitySelected, and a Batch item numbered "Unassigned" moves all-or-nothing. Instances also
 * act as their own equality comparer and search filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Stock;
using MvvmHelpers;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    /// <summary>
    /// Because the class implements IEqualityComparer of itself, any instance can be passed as the
    /// comparer when grouping or de-duplicating other items.
    /// </summary>
    public class TraceableItem : ObservableObject, ISearchable<TraceableItem>, IEqualityComparer<TraceableItem>, IHasStockAttributes
    {
        int _traceableItemID;
        [JsonProperty("tid")]
        public int TraceableItemID
        {
            get { return _traceableItemID; }
            set
            {
                if (_traceableItemID == value)
                    return;
                _traceableItemID = value;
                OnPropertyChanged();
            }
        }

        string _identificationNo;
        [JsonProperty("ser")]
        public string IdentificationNo
        {
            get { return _identificationNo; }
            set
            {
                if (string.Equals(_identificationNo, value, StringComparison.Ordinal))
                    return;
                _identificationNo = value;
                // DecreaseQuantityCommand's branch depends on IdentificationNo. Notifying it makes
                // bindings fetch the getter again and receive a fresh Command.
                OnPropertyChanged(nameof(DecreaseQuantityCommand));
                OnPropertyChanged();
            }
        }

        int _traceableBinItemId;
        [JsonProperty("tbid")]
        public int TraceableBinItemID
        {
            get { return _traceableBinItemId; }
            set
            {
                if (_traceableBinItemId == value)
                    return;
                _traceableBinItemId = value;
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

        TraceableType _traceableType;
        [JsonProperty("tte")]
        public TraceableType TraceableTypeEnum
        {
            get { return _traceableType; }
            set
            {
                if (_traceableType == value)
                    return;
                _traceableType = value;
                // The increase and decrease commands branch on the Batch type, so the command
                // binding is refreshed here as well.
                OnPropertyChanged(nameof(DecreaseQuantityCommand));
                OnPropertyChanged();
            }
        }

        decimal _quantityReserved;
        [JsonProperty("qur")]
        public decimal QuantityReserved
        {
            get { return _quantityReserved; }
            set
            {
                if (decimal.Equals(_quantityReserved, value))
                    return;
                _quantityReserved = value;
                // QuantityInStock is summed from this and the two other stock quantities, so each
                // of the three setters re-announces it.
                OnPropertyChanged(nameof(QuantityInStock));
                OnPropertyChanged();
            }
        }

        decimal _quantityAvailable;
        [JsonProperty("quav")]
        public decimal QuantityAvailable
        {
            get { return _quantityAvailable; }
            set
            {
                if (decimal.Equals(_quantityAvailable, value))
                    return;
                _quantityAvailable = value;
                OnPropertyChanged(nameof(QuantityInStock));
                OnPropertyChanged();
            }
        }

        decimal _quantityAllocated;
        [JsonProperty("qua")]
        public decimal QuantityAllocated
        {
            get { return _quantityAllocated; }
            set
            {
                if (decimal.Equals(_quantityAllocated, value))
                    return;
                _quantityAllocated = value;
                OnPropertyChanged(nameof(QuantityInStock));
                OnPropertyChanged();
            }
        }

        decimal _quantity;
        [JsonProperty("qu")]
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (decimal.Equals(_quantity, value))
                    return;
                _quantity = value;
                OnPropertyChanged();
            }
        }

        DateTime? _sellByDate;
        [JsonProperty("sbd")]
        public DateTime? SellByDate
        {
            get { return _sellByDate; }
            set
            {
                if (Equals(SellByDate, value))
                    return;
                _sellByDate = value;
                OnPropertyChanged();
            }
        }

        DateTime? _useByDate;
        [JsonProperty("ubd")]
        public DateTime? UseByDate
        {
            get { return _useByDate; }
            set
            {
                if (Equals(_useByDate, value))
                    return;

                _useByDate = value;
                // ShowUseByDate reads UseByDate, so its binding is refreshed with it.
                OnPropertyChanged(nameof(ShowUseByDate));
                OnPropertyChanged();
            }
        }

        DateTime _receiptDate;
        [JsonProperty("rd")]
        public DateTime ReceiptDate
        {
            get { return _receiptDate; }
            set
            {
                if (DateTime.Equals(_receiptDate, value))
                    return;
                _receiptDate = value;
                OnPropertyChanged();
            }
        }

        int _binAllocationPriority;
        [JsonProperty("bap")]
        public int BinAllocationPriority
        {
            get { return _binAllocationPriority; }
            set
            {
                if (_binAllocationPriority == value)
                    return;
                _binAllocationPriority = value;
                OnPropertyChanged();
            }
        }

        string _alternateReference;
        [JsonProperty("ar")]
        public string AlternateReference
        {
            get { return _alternateReference; }
            set
            {
                if (string.Equals(_alternateReference, value, StringComparison.Ordinal))
                    return;
                _alternateReference = value;
                OnPropertyChanged();
            }
        }

        decimal _quantitySelected;
        [JsonProperty("qs")]
        public decimal QuantitySelected
        {
            get { return _quantitySelected; }
            set
            {
                if (decimal.Equals(_quantitySelected, value))
                    return;
                _quantitySelected = value;
                // Refreshes the decrease command binding whenever the selected amount moves.
                OnPropertyChanged(nameof(DecreaseQuantityCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Derived only and never stored (ignored by both JSON and SQLite). For example, available
        /// 5, allocated 2 and reserved 1 give 8.
        /// </summary>
        [JsonIgnore, Ignore]
        public decimal QuantityInStock => QuantityAvailable + QuantityAllocated + QuantityReserved;

        /// <summary>
        /// A lifted comparison with null is false, so both a null date and DateTime.MinValue hide
        /// the use-by date.
        /// </summary>
        [JsonIgnore]
        public bool ShowUseByDate => UseByDate > DateTime.MinValue;

        /// <summary>
        /// Requires ShowAttributesOverride to be true, and then either at least one batch attribute
        /// or a stock item that uses sell-by, use-by or alternate-reference values. Each missing
        /// link (a null record, stock item or collection) counts as false. Notification is raised
        /// when the override, the record or the attribute collection is replaced.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool AttributesExist => ShowAttributesOverride && ((TraceItemBatchAttributes?.Any() ?? false) || (StockQuantityRecord?.StockItem?.UsesSellByDate ?? false) ||
            (StockQuantityRecord?.StockItem?.UsesUseByDate ?? false) ||
                                       (StockQuantityRecord?.StockItem?.UsesAlternateReference ?? false));


        /// <summary>
        /// Starts as true, so a new item counts as populated until something sets it false.
        /// </summary>
        bool _isQuantitiesAndDatesPopulated = true;
        [JsonIgnore, Ignore]
        public bool IsQuantitiesAndDatesPopulated
        {
            get { return _isQuantitiesAndDatesPopulated; }
            set
            {
                if (_isQuantitiesAndDatesPopulated == value)
                    return;
                _isQuantitiesAndDatesPopulated = value;
                OnPropertyChanged();
            }
        }

        bool _validated;
        [JsonIgnore]
        public bool Validated
        {
            get { return _validated; }
            set
            {
                if (_validated == value)
                    return;
                _validated = value;
                OnPropertyChanged();
            }
        }

        StockQuantityRecord _stockQuantityRecord;
        [JsonIgnore, Ignore]
        public StockQuantityRecord StockQuantityRecord
        {
            get { return _stockQuantityRecord; }
            set
            {
                if (Equals(_stockQuantityRecord, value))
                    return;
                _stockQuantityRecord = value;
                // AttributesExist and StockItem both read StockQuantityRecord, so both are
                // announced alongside it.
                OnPropertyChanged(nameof(AttributesExist));
                OnPropertyChanged(nameof(StockItem));
                OnPropertyChanged();
            }
        }

        bool _showAttributesOverride;

        /// <summary>
        /// Acts as a master switch: while it is false, AttributesExist is false whatever attributes
        /// or stock flags exist.
        /// </summary>
        [JsonProperty("sato")]
        public bool ShowAttributesOverride
        {
            get { return _showAttributesOverride; }
            set
            {
                if (_showAttributesOverride == value)
                    return;
                _showAttributesOverride = value;
                OnPropertyChanged(nameof(AttributesExist));
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Code that uses the item through ISearchable receives _searchFunction. Code that uses the
        /// public SearchFunction property receives a different lambda, built on the
        /// ContainedByCaseInsensitive extension.
        /// </summary>
        [JsonIgnore]
        Func<TraceableItem, string, bool> ISearchable<TraceableItem>.SearchFunction => _searchFunction;

        [JsonIgnore]
        public Func<TraceableItem, string, bool> SearchFunction => (c, filter) => filter.ContainedByCaseInsensitive(c.IdentificationNo);

        /// <summary>
        /// Matches when the filter appears anywhere in IdentificationNo, ignoring case under
        /// ordinal rules. For example, filter "ab" matches "XAB12".
        /// </summary>
        [JsonIgnore]
        readonly Func<TraceableItem, string, bool> _searchFunction = (item, filter) => item.IdentificationNo.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
        
        public TraceableItem()
        {
        }

        /// <summary>
        /// The supplied collection becomes TraceItemBatchAttributes itself. Each attribute already
        /// in it is subscribed so that its edits re-evaluate the compulsory-value check. A null
        /// argument leaves the collection null.
        /// </summary>
        public TraceableItem(ObservableCollection<TraceItemBatchAttribute> defaultTraceItemBatchAttribute) : this()
        {
            if (defaultTraceItemBatchAttribute != null)
            {
                TraceItemBatchAttributes = defaultTraceItemBatchAttribute;
                foreach (var tiba in TraceItemBatchAttributes)
                    tiba.PropertyChanged += TraceItemBatchAttribute_PropertyChanged;
            }
        }

        /// <summary>
        /// Builds a fresh attribute list from product-group templates, one attribute per template
        /// in the same order. A null list leaves TraceItemBatchAttributes null.
        /// </summary>
        public TraceableItem(List<ProductGroupBatchAttribute> productGroupBatchAttributes) : this()
        {
            if (productGroupBatchAttributes != null)
            {
                TraceItemBatchAttributes = new ObservableCollection<TraceItemBatchAttribute>();

                foreach (var productGroupBatchAttribute in productGroupBatchAttributes)
                {
                    // Value starts equal to DefaultValue, so a compulsory attribute whose default
                    // is non-blank already satisfies AllCompulsoryAttributesHaveValues.
                    var traceItemBatchAttribute = new TraceItemBatchAttribute
                    {
                        Title = productGroupBatchAttribute.Title,
                        DefaultValue = productGroupBatchAttribute.DefaultValue,
                        Value = productGroupBatchAttribute.DefaultValue,
                        IsCompulsory = productGroupBatchAttribute.IsCompulsory
                    };

                    // Subscribes before adding the attribute, so later edits to its value raise
                    // AllCompulsoryAttributesHaveValues on this item.
                    traceItemBatchAttribute.PropertyChanged += TraceItemBatchAttribute_PropertyChanged;

                    TraceItemBatchAttributes.Add(traceItemBatchAttribute);
                }
            }
        }


        ObservableCollection<TraceItemBatchAttribute> _traceItemBatchAttributes;
        /// <summary>
        /// A null collection is left out of serialized JSON, and a null "Attr" in incoming JSON is
        /// skipped.
        /// </summary>
        [JsonProperty("Attr", NullValueHandling = NullValueHandling.Ignore)]
        public ObservableCollection<TraceItemBatchAttribute> TraceItemBatchAttributes
        {
            get { return _traceItemBatchAttributes; }
            set
            {
                if (Equals(TraceItemBatchAttributes, value))
                    return;

                _traceItemBatchAttributes = value;
                OnPropertyChanged(nameof(AttributesExist));
                OnPropertyChanged();
            }
        }

        [JsonIgnore, Ignore]
        public StockItem StockItem => StockQuantityRecord?.StockItem;

        /// <summary>
        /// True when every compulsory batch attribute has a value; an item without attributes has
        /// nothing missing.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool AllCompulsoryAttributesHaveValues => TraceItemBatchAttributes?.Where(a => a.IsCompulsory).All(a => !string.IsNullOrWhiteSpace(a.Value)) ?? true;

        /// <summary>
        /// The getter builds a new Command on every read. Command comes from Xamarin.Forms and is
        /// given no can-execute check, so it always runs.
        /// </summary>
        [JsonIgnore]
        public ICommand IncreaseQuantityCommand
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        // For an "Unassigned" batch, one press selects the whole available
                        // quantity. Any other item gains exactly one per press, for example 2 to
                        // 3.
                        if (TraceableTypeEnum == TraceableType.Batch && IdentificationNo == "Unassigned")
                        {
                            QuantitySelected = QuantityAvailable;
                        }
                        else
                        {
                            QuantitySelected++;
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Like the increase command, the getter returns a new Command each time it is read.
        /// Setters raise this property's name so that bound buttons pick up a new instance.
        /// </summary>
        [JsonIgnore]
        public ICommand DecreaseQuantityCommand
        {
            get
            {
                return new Command(
                    () =>
                    {
                        // At zero or below, nothing happens. Otherwise an "Unassigned" batch drops
                        // straight to zero and any other item loses one, for example 3 to 2.
                        if (QuantitySelected > decimal.Zero)
                        {
                            if (TraceableTypeEnum == TraceableType.Batch &&
                                IdentificationNo == "Unassigned")
                            {
                                QuantitySelected = decimal.Zero;
                            }
                            else
                            {
                                QuantitySelected--;
                            }
                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Ignores which attribute or property changed and always re-raises the compulsory-values
        /// state.
        /// </summary>
        void TraceItemBatchAttribute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyAttributesChanged();
        }

        /// <summary>
        /// Virtual so a derived type can announce more properties when an attribute changes. The
        /// base raises only AllCompulsoryAttributesHaveValues.
        /// </summary>
        protected virtual void NotifyAttributesChanged()
        {
            OnPropertyChanged(nameof(AllCompulsoryAttributesHaveValues));
        }

        /// <summary>
        /// Two items are equal only when IdentificationNo, TraceableBinItemID and
        /// AlternateReference all match under ordinal string equality. The same number in two bins
        /// counts as two items.
        /// </summary>
        public bool Equals(TraceableItem x, TraceableItem y) => x.IdentificationNo == y.IdentificationNo && x.TraceableBinItemID == y.TraceableBinItemID && x.AlternateReference == y.AlternateReference;

        /// <summary>
        /// Hashes IdentificationNo alone, which is consistent with Equals because equal items
        /// always share that value. Items with the same number in different bins share a hash but
        /// still compare unequal.
        /// </summary>
        public int GetHashCode(TraceableItem obj) => obj.IdentificationNo.GetHashCode();
    }
}
