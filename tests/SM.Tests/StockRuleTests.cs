/*
 * Checks the limits the quantity and serial pages put on Submit, and which uses the Used tab lets
 * the user reverse, by reading the disabled marker on the screen text and the local repository.
 * Each test builds its starting state through StockJobTests.OpenParts on its own Session. A single
 * test can reach both pages through the same add-icon dialog by stepping back between them.
 */
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The rules the stock jobs rest on: what the quantity and serial pages let through, and what
    /// reversing a use gives back and when it is refused.
    /// </summary>
    public class StockRuleTests
    {
        [Fact]
        public void TheQuantityPageTakesMoreThanNoneAndNoMoreThanIsFreeUnlessTheStockIsFound()
        {
            using var s = Session.Start();
            StockJobTests.OpenParts(s);
            s.Do("tap (icon)");
            s.Do("answer Allocate Existing Stock");
            s.Do("pick 4");
            // Row 4 has 0 free, so no quantity, not even 1, lets the page submit.
            Assert.Contains("[ Submit ] (disabled)", s.Do("type \"0 Available\" 1"));
            s.Do("back");
            s.Do("pick 3");
            // Row 3 has 2 free: 3 is over the limit, 2 is allowed, and 0 is refused as none.
            Assert.Contains("[ Submit ] (disabled)", s.Do("type \"2 Available\" 3"));
            Assert.DoesNotContain("(disabled)", s.Do("type \"2 Available\" 2"));
            Assert.Contains("[ Submit ] (disabled)", s.Do("type \"2 Available\" 0"));
            s.Do("back");
            s.Do("back");

            s.Do("tap (icon)");
            s.Do("answer Found Stock");
            s.Do("type Search... seal");
            // The found-stock page shows no free quantity, and 5 is accepted even though the seal
            // kit has 0 free on the van.
            Assert.DoesNotContain("Available", s.Do("pick 1"));
            Assert.DoesNotContain("(disabled)", s.Do("type \"Seal kit\" 5"));
        }

        [Fact]
        public void TheSerialPageSubmitsOnlyWhenTheChosenSerialsMakeUpTheQuantity()
        {
            using var s = Session.Start();
            StockJobTests.OpenParts(s);
            s.Do("tap Used");
            s.Do("tap (icon)");
            s.Do("pick 3");
            s.Do("type \"2 Available\" 1");
            s.Do("tap Submit");
            var screen = s.Do("pick 1");
            Assert.Contains("Selected 1/1 Serials", screen);
            Assert.DoesNotContain("(disabled)", screen);
            // Picking serials toggles them: a second tick makes 2 of 1 and disables Submit, and
            // picking row 1 again unticks it.
            screen = s.Do("pick 2");
            Assert.Contains("Selected 2/1 Serials", screen);
            Assert.Contains("[ Submit ] (disabled)", screen);
            screen = s.Do("pick 1");
            Assert.Contains("1. PCB-SN-0001 | [ ] PCB-SN-0001", screen);
            Assert.Contains("Selected 1/1 Serials", screen);
            Assert.DoesNotContain("(disabled)", screen);
        }

        [Fact]
        public void ReversingAnUnsyncedUseGivesBackTheStockAndTheSerialAndDropsTheQueuedUse()
        {
            using var s = Session.Start();
            StockJobTests.OpenParts(s);
            s.Do("tap Used");
            s.Do("tap (icon)");
            s.Do("pick 3");
            s.Do("type \"2 Available\" 1");
            s.Do("tap Submit");
            s.Do("pick 1");
            s.Do("tap Submit");
            Assert.Contains("1. PCB-300 | Boiler control board | 1 | PCB-SN-0001", s.Do("tap No Association"));
            // A used serial leaves the local warehouse's traceable items at once.
            Assert.DoesNotContain(s.Repo.QueryList<WarehouseTraceableItem>(), x => x.IdentificationNo == "PCB-SN-0001");

            Assert.Contains("No items to display.", s.Do("tap Delete 1"));
            var level = s.Repo.SingleOrDefault<WarehouseItemLevel>(l => l.StockItemID == 1003, true);
            // The reversal gives back the 1 used: free goes from 1 to 2, and the serial's stock
            // returns to 1.
            Assert.Equal(2m, level.FreeStockQuantity);
            Assert.Equal(1m, level.Serials.Single(x => x.IdentificationNo == "PCB-SN-0001").QuantityInStock);
            Assert.Empty(s.Repo.QueryList<CaseUsedStock>());
            // The queued change is dropped along with the use, so nothing is left to upload.
            Assert.Empty(s.Repo.QueryList<SyncItem>());
        }

        [Fact]
        public void AUseOfAllocatedStockOrAnUploadedUseCannotBeReversed()
        {
            using var s = Session.Start();
            StockJobTests.OpenParts(s);
            s.Do("pick 1");
            s.Do("answer Use");
            s.Do("type \"1 Available\" 1");
            s.Do("tap Submit");
            s.Do("tap No Association");
            s.Do("tap Used");
            s.Do("tap (icon)");
            s.Do("pick 1");
            s.Do("type \"10 Available\" 1");
            s.Do("tap Submit");
            var screen = s.Do("tap No Association");
            Assert.Contains("1. VLV-200 | Pressure relief valve | 1  (hold: Delete)", screen);
            Assert.Contains("2. FLT-100 | Boiler filter | 1  (hold: Delete)", screen);

            // Row 1 came from allocated stock, so it is refused even before syncing.
            Assert.Contains("Part Usage can only be reversed before syncing, and only for ad-hoc usage.", s.Do("tap Delete 1"));
            s.Do("answer OK");
            StockJobTests.UploadAll(s);
            s.Do("menu");
            s.Do("tap Appointments");
            s.Do("pick 2");
            s.Do("menu");
            s.Do("tap Parts");
            s.Do("tap Used");
            // After the upload, row 2, the ad-hoc FLT-100 use, is refused too, and both uses stay
            // in the repository.
            Assert.Contains("Part Usage can only be reversed before syncing", s.Do("tap Delete 2"));
            s.Do("answer OK");
            Assert.Equal(2, s.Repo.QueryList<CaseUsedStock>().Count);
        }
    }
}
