using System.Linq;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Stock;
using WebApi;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The stock jobs from the app's start, typed as a user would, against the server stand-in:
    /// allocated parts, found and allocated stock, used parts, van stock and stock transfers.
    /// </summary>
    public class StockJobTests
    {
        /// <summary>Logs in as alice and opens the parts of an appointment (row N of the appointments).</summary>
        internal static string OpenParts(Session s, int appointmentRow = 2)
        {
            // LogIn ends on the appointments list, so the row number picks the appointment. Row 2
            // is the one the tests' server records tie to appointment 9001, and row 5 is picked
            // directly elsewhere for CASE-5002.
            s.LogIn();
            s.Do("pick " + appointmentRow);
            s.Do("menu");
            return s.Do("tap Parts");
        }

        /// <summary>From a case page back to the main menu, then uploads every queued change.</summary>
        internal static string UploadAll(Session s)
        {
            // The Sync page is reached through the main menu, so a case page goes Home first, and
            // each Do returns the screen it leaves behind.
            s.Do("menu");
            s.Do("tap Home");
            s.Do("menu");
            s.Do("tap Sync");
            return s.Do("tap Upload");
        }

        /// <summary>Asserts that the screen shows each of the parts.</summary>
        private static void Shows(string screen, params string[] parts)
        {
            // The first part that is missing fails the test, so later parts are not checked.
            foreach (var part in parts)
                Assert.Contains(part, screen);
        }

        /// <summary>
        /// Single throws unless exactly one allocation on the server carries the GUID, so a
        /// duplicated or lost allocation fails here too.
        /// </summary>
        private static JObject Allocation(Session s, string guid) => s.ServerData.AllocatedStock.Single(a => a.Str("GUID") == guid);

        [Fact]
        public void UsesAllocatedStockOnEquipmentOrLeavesPartOfItOnTheVehicle()
        {
            using var s = Session.Start();
            var screen = OpenParts(s);
            Assert.Contains("1. VLV-200 | Pressure relief valve | Van | 1 | Ready", screen);
            Assert.Contains("2. FLT-100 | Boiler filter | Van | 2 | Ready", screen);

            // Picking an allocated row opens a dialog whose buttons show on the screen as
            // bracketed words.
            Assert.Contains("(Use) (Leave on Vehicle) (Cancel)", s.Do("pick 1"));
            s.Do("answer Use");
            s.Do("type \"1 Available\" 1");
            Assert.Contains("== Select Equipment ==", s.Do("tap Submit"));
            // Equipment row 1 is the one the upload later records as EquipmentID 7001.
            screen = s.Do("pick 1");
            Assert.Contains("1x VLV-200 used against Equipment WB30I-000123", screen);

            s.Do("pick 1");
            s.Do("answer Leave on Vehicle");
            s.Do("type \"2 Available\" 1");
            screen = s.Do("tap Submit");
            Assert.Contains("1x FLT-100 left on vehicle", screen);
            // Of the two filters, 1 is left on the vehicle and the row still shows the other 1 as
            // Ready.
            Assert.Contains("1. FLT-100 | Boiler filter | Van | 1 | Ready", screen);
            // The actioned part of the allocation is listed only once Hide Actioned Items is
            // switched off.
            Assert.Contains("FLT-100 | Boiler filter | Kept on Vehicle | 1 | Kept on Vehicle", s.Do("tap Hide Actioned Items"));

            Assert.Contains("Data Uploaded Successfully", UploadAll(s));
            var data = s.ServerData;
            // The fully used allocation must end with status 101.
            Assert.Equal(101, Allocation(s, "seed-allocation-1").Long("Status"));
            Assert.Contains(data.UsedStock, u => u.Long("StockItemID") == 1002 && u.Long("EquipmentID") == 7001 && u.Long("ObbezoAppointmentID") == 9001);
            // The split allocation keeps quantity 1 with status 0, and a new allocation of 1 with
            // status 102 holds the part left on the vehicle.
            Assert.Equal((1m, 0L), (Allocation(s, "seed-allocation-5").Dec("Quantity"), Allocation(s, "seed-allocation-5").Long("Status")));
            Assert.Contains(data.AllocatedStock, a => a.Long("StockItemID") == 1001 && a.Long("Status") == 102 && a.Dec("Quantity") == 1);
            // Item 1001 in warehouse 11 is FLT-100: 10 free (as the van stock list shows) plus the
            // 1 left on the vehicle gives 11.
            Assert.Equal((11m, 1m), (data.Level(11, 1001).Dec("FreeStockQuantity"), data.Level(11, 1001).Dec("AllocatedQuantity")));
        }

        [Fact]
        public void FindsStockBySearchAndAllocatesExistingSerialisedStock()
        {
            using var s = Session.Start();
            OpenParts(s);
            // The add icon on the parts page asks which of two jobs to start.
            Assert.Contains("(Found Stock) (Allocate Existing Stock) (Cancel)", s.Do("tap (icon)"));
            Assert.Contains("Enter three characters to begin search.", s.Do("answer Found Stock"));
            Assert.Contains("1. SEAL-10 | Seal kit", s.Do("type Search... seal"));
            s.Do("pick 1");
            // Found stock has no free quantity to cap it, so the page field is labelled with the
            // item name rather than "N Available".
            s.Do("type \"Seal kit\" 2");
            Assert.Contains("What is the source of the item?", s.Do("tap Submit"));
            s.Do("type Answer Found in the plant room");
            // The typed source text travels with the allocation, and the upload stores it as
            // BillingNote.
            Shows(s.Do("tap OK"), "Found 2x SEAL-10 (Found in the plant room)", "3. SEAL-10 | Seal kit | 2 | Ready");

            s.Do("tap (icon)");
            var list = s.Do("answer Allocate Existing Stock");
            // Items without free stock are listed too.
            Shows(list, "3. PCB-300 | Boiler control board | 2", "4. SEAL-10 | Seal kit | 0 | +2 Allocated");
            s.Do("pick 3");
            s.Do("type \"2 Available\" 1");
            // A serialised item needs one serial ticked for each unit before it can be submitted.
            Shows(s.Do("tap Submit"), "1. PCB-SN-0001 | [ ] PCB-SN-0001", "2. PCB-SN-0002 | [ ] PCB-SN-0002", "Selected 0/1 Serials");
            Shows(s.Do("pick 2"), "Selected 1/1 Serials");
            Shows(s.Do("tap Submit"), "1x PCB-300 Allocated to Case CASE-5001", "4. PCB-300 | Boiler control board | 1 | Ready");

            Assert.Contains("Data Uploaded Successfully", UploadAll(s));
            var data = s.ServerData;
            Assert.Contains(data.AllocatedStock, a => a.Long("StockItemID") == 1005 && a.Str("BillingNote") == "Found in the plant room" && a.Dec("Quantity") == 2);
            // Found stock is allocated at once, so item 1005 has 0 free and all 2 allocated.
            Assert.Equal((0m, 2m), (data.Level(11, 1005).Dec("FreeStockQuantity"), data.Level(11, 1005).Dec("AllocatedQuantity")));
            Assert.Equal(1m, data.Level(11, 1003).Dec("FreeStockQuantity"));
            // Only the serial picked on the page, PCB-SN-0002, counts as allocated: 2 free minus 1
            // leaves 1.
            Assert.Equal(1m, data.Level(11, 1003).Objects("Serials").Single(x => x.Str("IdentificationNo") == "PCB-SN-0002").Dec("QuantityAllocated"));
        }

        [Fact]
        public void RecordsUsedStockAndReversesAnUnsyncedUse()
        {
            using var s = Session.Start();
            OpenParts(s);
            s.Do("tap Used");
            // Ad-hoc use draws on the van warehouse, where 5 of GAS-R32 are free.
            Shows(s.Do("tap (icon)"), "[ Warehouse: Default ]", "2. GAS-R32 | Refrigerant R32 (kg) | 5");
            s.Do("pick 2");
            s.Do("type \"5 Available\" 2");
            s.Do("tap Submit");
            // The batch is scanned once for each unit.
            Assert.Contains("camera: `answer CODE`", s.Do("tap Scan"));
            s.Do("answer R32-B2407");
            s.Do("tap Scan");
            // Both scans of the same batch code land on one row, counted 2 of the 5 in stock.
            Shows(s.Do("answer R32-B2407"), "R32-B2407 | 5 | < (icon) > | 5: [2]", "Selected 2/2 Serials");
            s.Do("tap Submit");
            Shows(s.Do("tap No Association"), "Used 2 x GAS-R32", "1. GAS-R32 | Refrigerant R32 (kg) | 2 | R32-B2407  (hold: Delete)");

            s.Do("tap (icon)");
            s.Do("pick 1");
            s.Do("type \"10 Available\" 3");
            s.Do("tap Submit");
            // Use is recorded against equipment here, so row 1 of the equipment list is picked.
            Shows(s.Do("pick 1"), "2. FLT-100 | Boiler filter | 3");

            Assert.DoesNotContain("GAS-R32", s.Do("tap Delete 1"));
            // Item 1004 is GAS-R32: deleting the unsynced use of 2 puts its free stock back to 5.
            Assert.Equal(5m, s.Repo.SingleOrDefault<WarehouseItemLevel>(l => l.StockItemID == 1004).FreeStockQuantity);

            Assert.Contains("Data Uploaded Successfully", UploadAll(s));
            var data = s.ServerData;
            var used = data.UsedStock.Single(u => u.Long("ObbezoAppointmentID") == 9001);
            // Only the FLT-100 use reaches the server, because the reversed use was never queued
            // for upload.
            Assert.Equal((1001L, 3m, 7001L), (used.Long("StockItemID"), used.Dec("Quantity"), used.Long("EquipmentID")));
            // 10 free filters minus 3 used gives 7, and GAS-R32 stays at 5.
            Assert.Equal((7m, 5m), (data.Level(11, 1001).Dec("FreeStockQuantity"), data.Level(11, 1004).Dec("FreeStockQuantity")));
        }

        [Fact]
        public void ShowsVanStockLevelsAndAnotherWarehousesStock()
        {
            using var s = Session.Start();
            s.LogIn();
            s.Do("menu");
            var screen = s.Do("tap Stock Levels");
            Assert.Contains("== Vehicle Stock List ==", screen);
            Assert.Contains("4. VLV-200 | Pressure relief valve | 2 | +1 Allocated", screen);
            Assert.DoesNotContain("SEAL-10", screen);
            Assert.Contains("4. SEAL-10 | Seal kit | 0", s.Do("tap Hide Zero Free Quantity"));
            Assert.Contains("1. FLT-100 | Boiler filter | 10", s.Do("type Search... filter"));
            s.Do("type Search... ");

            Assert.Contains("3. VAN-BOB | Bob Hughes's van", s.Do("tap Warehouse: Default"));
            screen = s.Do("pick 1");
            Assert.Contains("[ Warehouse: MAIN ]", screen);
            Assert.Contains("1. FAN-500 | Condenser fan motor | 10", screen);
            Assert.Contains("4. SEAL-10 | Seal kit | 30 | +4 Allocated", screen);
        }

        [Fact]
        public void ReceivesTheTransferACaseAllocationIsInTransitOn()
        {
            using var s = Session.Start();
            s.LogIn();
            s.Do("menu");
            var screen = s.Do("tap Receive Stock");
            // The receive list shows today's date as dd/MM/yy, and ST-0702 and ST-0700 must not be
            // listed.
            Assert.Contains("1. ST-0701 | " + System.DateTime.Today.ToString("dd/MM/yy") + " | MAIN | CASE-5002", screen);
            Assert.DoesNotContain("ST-0702", screen);
            Assert.DoesNotContain("ST-0700", screen);
            s.Do("menu");
            s.Do("tap Appointments");
            s.Do("pick 5");
            s.Do("menu");
            screen = s.Do("tap Parts");
            // The allocation on CASE-5002 waits for transfer ST-0701, so picking it opens that
            // transfer's receive page.
            Assert.Contains("1. FAN-500 | Condenser fan motor | In transit | 1 | In Transit", screen);
            screen = s.Do("pick 1");
            Assert.Contains("== Receive Stock - ST-0701 ==", screen);
            Assert.Contains("2. FAN-500 | Condenser fan motor | CASE-5002 | 1", screen);
            screen = s.Do("tap Receive");
            Assert.Contains("1. FAN-500 | Condenser fan motor | Available | 1 | Ready", screen);
            // After the receipt, item 1001 is 15 free in the local repository, and the server must
            // show the same 15 after upload.
            Assert.Equal(15m, s.Repo.SingleOrDefault<WarehouseItemLevel>(l => l.StockItemID == 1001).FreeStockQuantity);

            Assert.Contains("Data Uploaded Successfully", UploadAll(s));
            var data = s.ServerData;
            // The received transfer ends with status 50, and its allocation goes back to status 0.
            Assert.Equal(50, data.StockTransfers.Single(t => t.Str("Reference") == "ST-0701").Long("Status"));
            Assert.Equal(0, Allocation(s, "seed-allocation-2").Long("Status"));
            Assert.Equal(15m, data.Level(11, 1001).Dec("FreeStockQuantity"));
            // Receiving also brings serial PCB-SN-0003 into warehouse 11's level for item 1003.
            Assert.Contains(data.Level(11, 1003).Objects("Serials"), x => x.Str("IdentificationNo") == "PCB-SN-0003");
        }
    }
}
