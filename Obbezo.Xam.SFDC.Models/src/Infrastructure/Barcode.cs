/*
 * Describes a scanned barcode row kept in a SQLite table: its value, display name, despatch-bin
 * flag, type and foreign key. It also holds a dictionary of parsed GS1 elements that is neither
 * stored nor serialized, and four computed properties read from it by application identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using static Obbezo.Xam.SFDC.Models.Classes.GS1Parser.GS1;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class Barcode
    {
        /// <summary>
        /// SQLite assigns ID on insert because of AutoIncrement.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long ID { get; set; }

        public string Value { get; set; }

        public string DisplayName { get; set; }

        public bool DespatchBin { get; set; } = false;

        public BarcodeType Type { get; set; }

        public long ForeignID { get; set; }

        /// <summary>
        /// Must be filled before any ComplexBarCode property is read, because a null dictionary
        /// makes each of them throw.
        /// </summary>
        [Ignore, JsonIgnore]
        public Dictionary<AII, string> ComplexBarcode { get; set; }

        /// <summary>
        /// An absent identifier yields the default pair, so the result is null rather than an
        /// exception.
        /// </summary>
        [Ignore, JsonIgnore]
        public string ComplexBarCodeStockCode => ComplexBarcode.Where(w => w.Key.AI == "01").FirstOrDefault().Value;

        [Ignore, JsonIgnore]
        public string ComplexBarCodeBatchSerialNumber => ComplexBarcode.Where(w => w.Key.AI == "10").FirstOrDefault().Value;

        [Ignore, JsonIgnore]
        public DateTime ComplexBarCodeUseByDate
        {
            get
            {
                // A missing value, or one not in six-digit yyMMdd form, makes TryParseExact fail
                // and leaves DateTime.MinValue.
                DateTime.TryParseExact(ComplexBarcode.Where(w => w.Key.AI == "17").FirstOrDefault().Value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dateOutput);
                return dateOutput;
            }
        }

        [Ignore, JsonIgnore]
        public decimal ComplexBarCodeQuantity
        {
            get
            {
                // Missing, unparsable, zero or negative quantities all give 1; for example "12"
                // gives 12 and "0" gives 1.
                decimal.TryParse(ComplexBarcode.Where(w => w.Key.AI == "30").FirstOrDefault().Value, out var qtyOutput);
                return qtyOutput > 0 ? qtyOutput : 1;
            }
        }
    }
}
