/*
 * Tests the dashboard and works order pages by driving a logged-in session and checking both the
 * rendered screen text and the production data held for company 1 on the server. Home logs in by
 * PIN and opens the dashboard. Production and Line read the server's production store, so a test
 * can check bin stock, booked totals, material lines and traceable serials after an action. The
 * tests find orders by number or scan, list them, issue and add material lines, book finished
 * items in (with serial numbers for serial-tracked items), use the menu, and check the modules the
 * dashboard needs.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using WebApi;
using Xunit;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace SFDC.Tests
{
    /// <summary>
    /// The dashboard, works orders and their materials and finished items, scanning and the menu
    /// behind the licence check, and the rules they rest on.
    /// </summary>
    public class WorksOrderJobTests
    {
        /// <summary>The camera button of the dashboard, an icon.</summary>
        private const string Camera = "tap (icon 2)";

        /// <summary>
        /// Tests read this after an action to see what actually reached the server, not just what
        /// the screen says.
        /// </summary>
        private static SfdcProduction Production(Session s) => s.Server.Store.Sfdc.Company(1).Production;

        /// <summary>
        /// Single throws when no line, or more than one line, has the given wolid, so a wrong ID
        /// fails the test at once.
        /// </summary>
        private static JObject Line(Session s, long lineID) => Production(s).Materials.Single(m => m.Long("wolid") == lineID);

        /// <summary>
        /// The default PIN is 1234; the work-to-list test passes 0427 to see that user's
        /// operations.
        /// </summary>
        private static Session Home(string pin = "1234")
        {
            var s = Session.Start();
            s.LogIn(pin);
            s.OpenHome();
            return s;
        }

        [Fact]
        public void DashboardFindsAWorksOrderByItsNumber()
        {
            using var s = Home();
            Assert.Contains("[ Holiday Request ]", s.Screen);
            // A value in the wrong format is refused with a dialog, and OK returns to the
            // dashboard.
            Assert.Contains("The search value is an incorrect format", s.Do("type \"Works order\" NOPE"));
            Assert.Contains("[ Works Orders ]", s.Do("answer OK"));

            // Lower-case "wo-1002" still opens WO-1002, so the lookup does not depend on case.
            var screen = s.Do("type \"Works order\" wo-1002");
            Assert.Contains("== WorkOrderDetail ==", screen);
            Assert.Contains("Frame welding", screen);
        }

        [Fact]
        public void WorksOrderListShowsTheCurrentOrdersAndOpensOne()
        {
            using var s = Home();

            var screen = s.Do("tap Works Orders");
            Assert.Contains("1. < WO-1002", screen);
            Assert.Contains("2. < WO-1001", screen);
            // WO-0990 is left out, since only current orders are listed.
            Assert.DoesNotContain("WO-0990", screen);
            // Pick 2 opens the second row, WO-1001.
            Assert.Contains("Conveyor unit build", s.Do("pick 2"));
        }

        [Fact]
        public void UserWorkToListShowsTheUsersOperations()
        {
            using var s = Home("0427");

            var screen = s.Do("tap User Work To List");
            Assert.Contains("1. < 10 WO-1002", screen);
            Assert.Contains("Paint Shop - OP20 - Paint", screen);
            Assert.Contains("3. < 20 WO-1001", screen);
            // Cut frame, which the order detail shows as 3/3 done, is not in this user's list.
            Assert.DoesNotContain("Cut frame", screen);
        }

        [Fact]
        public void WorksOrderDetailShowsOperationsMaterialsAndProgress()
        {
            using var s = Home();

            var screen = s.Do("type \"Works order\" WO-1001");
            // Each row shows done over total quantity with its percentage, then hours used over
            // planned hours with theirs. Here 3/3 gives 100% and 1.75/2 hours gives 87.5%, while
            // Assemble at 1/3 gives 33.33%.
            Assert.Contains("Fabrication - OP10 - Cut frame 3/3 100% 1.75/2 hrs 87.5%", screen);
            Assert.Contains("Assembly - OP20 - Assemble 1/3 33.33%", screen);
            Assert.Contains("MTR-24V | 24V motor | 3.00 | 3.00 | 1.00 | 2.00", screen);

            screen = s.Do("tap FINISHED ITEM BINS");
            Assert.Contains("Finished Goods | FG-01", screen);
            s.Do("tap Close");
            screen = s.Do("tap BOOK IN");
            // WO-1001 has nothing booked in yet, 0 of its 3.
            Assert.Contains("CONV-UNIT Conveyor unit / Booked 0 of 3", screen);
        }

        [Fact]
        public void BooksInFinishedItemsToABin()
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1002");

            // With 4 of 10 booked, the quantity field defaults to the remaining 6, and bin FG-02
            // is preselected.
            var screen = s.Do("tap BOOK IN");
            Assert.Contains("Booked 4 of 10", screen);
            Assert.Contains("Scan/Select Bin: [FG-02]", screen);
            Assert.Contains("Book In Quantity: [6]", screen);
            // The bin icon offers FG-02 and FG-03 to choose from.
            Assert.Contains("(FG-02) (FG-03)", s.Do("tap (icon)"));
            s.Do("answer FG-03");
            s.Do("type \"Book In Quantity\" 3");
            Assert.Contains("3 x FRAME-A Welded frame booked in to FG-03", s.Do("tap BOOK IN"));

            // The booked total goes from 4 by the 3 booked to 7.
            Assert.Equal(7, Production(s).WorksOrder(1002).Dec("fib"));
            // FG-03 holds exactly the 3 just booked.
            Assert.Equal(3, Production(s).BinItems.Single(b => b.Str("n") == "FG-03").Dec("qis"));
        }

        [Fact]
        public void IssuesAnAllocatedComponentAndAddsASerialComponentLine()
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1001");

            // The allocated brackets, from the issue panel of their line.
            Assert.Contains("BRK-100", s.Do("pick 4"));
            var screen = s.Do("tap ISSUE");
            Assert.Contains("Material Issued Succesfully", screen);
            Assert.Contains("BRK-100 | Steel bracket | 8.00 | 8.00 | Issued | 8.00", screen);
            Assert.Equal(0, Line(s, 4101).Dec("qa"));
            Assert.Equal(42, Production(s).BinItems.Single(b => b.Long("bid") == 1001).Dec("qis"));

            // A new line of two motors, by their serial numbers.
            s.Do("tap ADD");
            screen = s.Do("type \"Stock Item\" MTR-24V");
            Assert.Contains("Bin: [B-01", screen);
            // The serials are tapped out of order, SN-1004 before SN-1002.
            s.Do("tap SN-1004");
            screen = s.Do("tap SN-1002");
            Assert.Contains("Selected: 2.00", screen);
            // Both indexes are searched from the Selected heading on, so SN-1002 must come before
            // SN-1004 in the selection even though it was tapped second.
            Assert.True(screen.IndexOf("SN-1002 | 1.00", screen.IndexOf("Selected:")) < screen.IndexOf("SN-1004 | 1.00", screen.IndexOf("Selected:")));
            s.Do("type \"Change Reason\" Scrap replacement");
            screen = s.Do("tap ADD");

            // The added line shows 0.00 in the first quantity column and 2.00 issued.
            Assert.Contains("MTR-24V | 24V motor | 0.00 | 2.00 | Issued | 2.00", screen);
            var line = Production(s).Materials.Last();
            // The chosen change reason is stored on the new line as reason ID 2.
            Assert.Equal(2, line.Long("_ChangeReasonID"));
            // Of bin item 1004's serials, only SN-1003 and SN-1005 still have available quantity;
            // the two issued serials are used up.
            Assert.Equal(new[] { "SN-1003", "SN-1005" }, Production(s).TraceableItems.Where(t => t.Long("_BinItemID") == 1004 && t.Dec("quav") > 0).Select(t => t.Str("ser")));
        }

        [Fact]
        public void SerialNumbersAreAskedForWhenBookingInASerialItem()
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1001");
            s.Do("tap BOOK IN");
            // Two units of a serial-tracked item open the serial scan page at 0/2.
            s.Do("type \"Book In Quantity\" 2");

            var screen = s.Do("tap BOOK IN");
            Assert.Contains("== Scan Serial Numbers ==", screen);
            Assert.Contains("0/2", screen);
            s.Do("type serialEntry CU-0003");
            // Each + adds the typed serial and moves the counter on.
            s.Do("tap +");
            s.Do("type serialEntry CU-0004");
            screen = s.Do("tap +");
            Assert.Contains("2/2", screen);
            Assert.Contains("2 x CONV-UNIT Conveyor unit booked in to FG-01", s.Do("tap OK"));

            // The booked serial becomes a traceable item on bin item 2001.
            Assert.Contains(Production(s).TraceableItems, t => t.Str("ser") == "CU-0004" && t.Long("_BinItemID") == 2001);
        }

        [Fact]
        public void AScannedCodeGoesToTheDashboardsScanHandler()
        {
            using var s = Session.Start();
            // Without projects, a code found nowhere ends at the operation look-up.
            s.Server.Store.Sfdc.Company(1).Settings["ProjectsInstalled"] = "False";
            s.LogIn("1234");
            s.OpenHome();

            // The camera opens the scan page, and "answer" supplies the scanned code.
            Assert.Contains("LoginQRScanPage", s.Do(Camera));
            Assert.Contains("Unable to find a Operation with ID: NOPE-1", s.Do("answer NOPE-1"));
            Assert.Contains("[ Works Orders ]", s.Do("answer OK"));

            s.Do(Camera);
            // A scanned works order number opens its detail, the same as typing it.
            var screen = s.Do("answer WO-1001");
            Assert.Contains("== WorkOrderDetail ==", screen);
            Assert.Contains("Conveyor unit build", screen);
        }

        [Fact]
        public void MenuOpensThePagesAndLogsOut()
        {
            using var s = Home();

            s.Do("menu");
            Assert.Contains("2. < WO-1001", s.Do("tap Works Order List"));
            s.Do("menu");
            Assert.Contains("== Settings ==", s.Do("tap Settings"));
            s.Do("back");
            s.Do("menu");
            // Logout shows a licensing error dialog, yet OK still lands on the PIN page.
            Assert.Contains("Licensing Error", s.Do("tap Logout"));
            Assert.Contains("== PINPage ==", s.Do("answer OK"));
            // The app context is shared, and logging out clears its current login.
            Assert.Null(AppContext.Instance.CurrentUserLogin);
        }

        [Fact]
        public void TheDashboardNeedsManufacturingOrProjects()
        {
            using var s = Session.Start();
            // Both modules are switched off before login, so the dashboard check sees neither.
            s.Server.Store.Sfdc.Company(1).Settings["WOPInstalled"] = "False";
            s.Server.Store.Sfdc.Company(1).Settings["ProjectsInstalled"] = "False";
            s.LogIn("1234");

            var screen = s.OpenHome();
            Assert.Contains("Required Modules Missing", screen);
            // After the dialog the dashboard offers no works orders.
            Assert.DoesNotContain("Works Orders", s.Do("answer OK"));
        }

        /// <summary>
        /// Each case breaks one rule: a quantity beyond free stock, zero, no change reason, or a
        /// quantity that is not a number.
        /// </summary>
        [Theory]
        [InlineData("BOLT-M8", "461", "Scrap replacement", "No free stock available in selected warehouse")]
        [InlineData("BOLT-M8", "0", "Scrap replacement", "Quantity needs to be greater than zero")]
        [InlineData("BOLT-M8", "5", null, "You have not selected a reason to add a new component line")]
        [InlineData("BOLT-M8", "five", "Scrap replacement", "Quantity is not valid")]
        public void AnAddedLineNeedsAReasonAndAQuantityInFreeStock(string item, string quantity, string reason, string refusal)
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1002");
            s.Do("tap ADD");
            s.Do("type \"Stock Item\" " + item);
            s.Do("type Qty " + quantity);
            if (reason != null)
                s.Do("type \"Change Reason\" " + reason);

            Assert.Contains(refusal, s.Do("tap ADD"));
            // The material count stays at 5 and bin 1003 at 500, so a refused add writes nothing.
            Assert.Equal(5, Production(s).Materials.Count);
            Assert.Equal(500, Production(s).BinItems.Single(b => b.Long("bid") == 1003).Dec("qis"));
        }

        [Fact]
        public void AnAddedLineTheServerRefusesCanBeAddedAgain()
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1002");
            s.Do("tap ADD");
            s.Do("type \"Stock Item\" BOLT-M8");
            // A quantity of -1 gets past the checks that refuse zero and reaches the server, which
            // refuses it with the line error.
            s.Do("type Qty -1");
            s.Do("type \"Change Reason\" Scrap replacement");
            Assert.Contains("Works Order Line Error", s.Do("tap ADD"));
            s.Do("answer OK");

            // The form keeps its other fields, so only the quantity is corrected, and the second
            // add takes the count from 5 to 6.
            s.Do("type Qty 5");
            Assert.Contains("Material Issued Succesfully", s.Do("tap ADD"));
            Assert.Equal(6, Production(s).Materials.Count);
        }

        [Fact]
        public void BookingInSerialsTakesNoMoreThanTheQuantityAndNoSerialAlreadyInStock()
        {
            using var s = Home();
            s.Do("type \"Works order\" WO-1001");
            s.Do("tap BOOK IN");
            s.Do("type \"Book In Quantity\" 1");
            s.Do("tap BOOK IN");
            // With a quantity of 1, this one serial fills the list.
            s.Do("type serialEntry CU-0002");
            s.Do("tap +");

            // Once the list is full, + is disabled, so CU-0009 cannot be added.
            Assert.Contains("[ + ] (disabled)", s.Do("type serialEntry CU-0009"));
            var screen = s.Do("tap OK");
            // CU-0002 is already in stock, so OK is refused and the booked total stays at 0.
            Assert.Contains("Serial number CU-0002 already exists for CONV-UNIT", screen);
            s.Do("answer OK");
            Assert.Equal(0, Production(s).WorksOrder(1001).Dec("fib"));

            // Leaving the serials unentered books nothing.
            s.Do("tap BOOK IN");
            s.Do("tap BOOK IN");
            Assert.DoesNotContain("Scan Serial Numbers", s.Do("back"));
            Assert.Equal(0, Production(s).WorksOrder(1001).Dec("fib"));
        }
    }
}
