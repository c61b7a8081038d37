/*
 * Tests BarcodeService.Resolve against a fresh repository from TestDatabase. The cases are plain
 * stored values, GS1 strings whose GTIN (AI 01) matches a stored barcode, unknown input, and a
 * value stored twice. In that last case the service asks the user through MessagingService. The
 * second test answers its own "DisplayBlockingQuestion" subscription and unsubscribes in finally,
 * so the shared MessagingService.Current does not keep the handler for later tests.
 */
using System;
using System.Threading.Tasks;
using FormsToolkit;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Xunit;

namespace SFDC.Models.Tests
{
    public class BarcodeServiceTests
    {
        /// <summary>
        /// The ASCII group separator (0x1D), which ends a variable-length GS1 field.
        /// </summary>
        private const string GS = "\u001D";

        [Fact]
        public async Task Scans_resolve_to_stored_complex_or_unknown_barcodes()
        {
            var repo = TestDatabase.NewRepository();
            await repo.Insert(new Barcode { Value = "ABC-001", DisplayName = "Bin A", Type = BarcodeType.Location, ForeignID = 3 });
            await repo.Insert(new Barcode { Value = "09501101530003", DisplayName = "Widget", Type = BarcodeType.StockItem, ForeignID = 55 });
            var service = new BarcodeService(repo);

            // Stored values match trimmed and ignoring case.
            var plain = await service.Resolve("  abc-001 ");
            Assert.Equal((BarcodeType.Location, 3L), (plain.Type, plain.ForeignID));

            // A GS1 string whose GTIN is stored gives that item with the other AIs.
            var complex = await service.Resolve(GS + "0109501101530003" + "17250131" + "10LOT-7" + GS + "3012");
            Assert.Equal((BarcodeType.Complex, 55L), (complex.Type, complex.ForeignID));
            Assert.Equal("LOT-7", complex.ComplexBarCodeBatchSerialNumber);
            Assert.Equal(new DateTime(2025, 1, 31), complex.ComplexBarCodeUseByDate);
            Assert.Equal(12m, complex.ComplexBarCodeQuantity);

            // A GS1 string with an unknown GTIN is unknown, shown by its GTIN.
            var unknownGtin = await service.Resolve(GS + "0104012345678901" + "21SN9");
            // DisplayName is the GTIN alone, while Value is the scanned string without its leading
            // separator.
            Assert.Equal((BarcodeType.Unknown, "04012345678901", "0104012345678901" + "21SN9"), (unknownGtin.Type, unknownGtin.DisplayName, unknownGtin.Value));

            // Anything else is unknown and shown as scanned.
            var other = await service.Resolve("HELLO");
            Assert.Equal((BarcodeType.Unknown, "HELLO"), (other.Type, other.DisplayName));
        }

        [Fact]
        public async Task A_value_stored_twice_lets_the_user_choose()
        {
            var repo = TestDatabase.NewRepository();
            await repo.Insert(new Barcode { Value = "X1", DisplayName = "Widget", Type = BarcodeType.StockItem, ForeignID = 1 });
            await repo.Insert(new Barcode { Value = "X1", DisplayName = "Bay 4", Type = BarcodeType.Location, ForeignID = 2 });
            string[] offered = null;
            MessagingService.Current.Subscribe<MessagingServiceChoice>("DisplayBlockingQuestion", (s, choice) =>
            {
                offered = choice.Items;
                // The handler picks an option by its text, "DisplayName - Type". Choosing "Bay 4 -
                // Location" must give the row with ForeignID 2.
                choice.OnCompleted("Bay 4 - Location");
            });
            try
            {
                var barcode = await new BarcodeService(repo).Resolve("X1");

                // The test expects the options in the order the rows were inserted.
                Assert.Equal(new[] { "Widget - StockItem", "Bay 4 - Location" }, offered);
                Assert.Equal(2, barcode.ForeignID);
            }
            finally
            {
                MessagingService.Current.Unsubscribe("DisplayBlockingQuestion");
            }
        }
    }
}
