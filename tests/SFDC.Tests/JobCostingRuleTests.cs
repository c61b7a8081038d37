/*
 * Checks the job costing and machine list rules through the helpers of JobCostingJobTests:
 * LicensedHome logs an employee in as licensed and shows home, Tap waits for text before tapping
 * it, and Open finds an operation's running activity in the store. Each test walks down the
 * project levels to an operation, taps START or STOP/PAUSE and checks both the dialog shown and
 * whether a running activity exists, since the screen alone does not prove what the server holds.
 */
using System.Linq;
using WebApi;
using Xunit;
using static SFDC.Tests.JobCostingJobTests;

namespace SFDC.Tests
{
    /// <summary>
    /// The rules job costing (starting and stopping an operation) and the machine list rest on.
    /// </summary>
    public class JobCostingRuleTests
    {
        /// <summary>
        /// User 3 has several cost rates and is asked to choose; user 5's START goes ahead without
        /// a dialog and the activity gets _RateID 1.
        /// </summary>
        [Theory]
        [InlineData(3, "east wall", "Fit base carcasses", 9501, true)]
        [InlineData(5, "island", "Fit island units", 9504, false)]
        public void StartAsksForARateOnlyWhenTheUserHasSeveral(long userID, string header, string operation, long operationID, bool asks)
        {
            using var s = LicensedHome(userID);
            OpenEastWall(s);
            Tap(s, header);
            Tap(s, operation, "Standard");

            var screen = s.Do("tap START");
            if (asks)
            {
                Assert.Contains("== dialog: Select Cost Rate ==", screen);
                screen = s.Do("answer Cancel");
                // Cancel on the rate dialog starts nothing: no running activity, and START is left
                // enabled with no "(disabled)" after it.
                Assert.Null(Open(s, operationID));
                Assert.Contains("[ START ]\n", screen.Replace("\r", ""));
            }
            else
            {
                Assert.Contains("Activity Started", screen);
                // The activity is written on a task the console's idle wait does not see, so the
                // store is polled.
                Assert.True(Eventually(() => Open(s, operationID)?.Long("_RateID") == 1));
            }
        }

        [Fact]
        public void AnOperationOfACompleteProjectDoesNotStart()
        {
            using var s = LicensedHome();
            Tap(s, "Projects");
            // Complete switches the list to the projects that are not live, where P-0990 is.
            Tap(s, "Complete");
            foreach (var level in new[] { "P-0990", "Roofing", "Flat roof", "Replace membrane", "OH-9405" })
                Tap(s, level);
            Tap(s, "Lay new membrane", "Standard");
            s.Do("tap START");

            // The rate is chosen first; the refusal comes after it, from the start itself, as an
            // error dialog naming the project.
            var screen = s.Until("Activity Start Error", s.Do("answer Standard"));
            Assert.Contains("== dialog: Activity Start Error ==", screen);
            Assert.Contains("Project P-0990 is not live.", screen);
            Assert.Null(Open(s, 9506));
        }

        [Fact]
        public void StopAsksForAStopReasonAndCancelKeepsItRunning()
        {
            using var s = LicensedHome();
            OpenEastWall(s);
            Tap(s, "Cut and fit worktop", "Standard");
            s.Do("tap START");
            s.Until("[ START ] (disabled)", s.Do("answer Standard"));

            // The stop reasons are offered as dialog buttons, with Cancel last.
            Assert.Contains("(Break) (Waiting for material) (Machine fault) (End of shift) (Cancel)", s.Do("tap STOP/PAUSE"));
            var screen = s.Do("answer Cancel");
            // Cancel keeps the activity of operation 9502 running and START disabled.
            Assert.NotNull(Open(s, 9502));
            Assert.Contains("[ START ] (disabled)", screen);
        }

        [Fact]
        public void ChoosingAnotherPhaseClearsTheLevelsBelowIt()
        {
            using var s = LicensedHome();
            OpenEastWall(s);
            Tap(s, "Fit base carcasses", "Standard");

            // Tapping another phase replaces every level below it: the old activity, its header's
            // operations and JO-9501 vanish, and START is disabled with no operation chosen.
            var screen = Tap(s, "Strip out", "Remove old units").Replace("\r", "");
            Assert.Contains("Remove old units", screen);
            Assert.DoesNotContain("Install base units", screen);
            Assert.DoesNotContain("JO-9501", screen);
            Assert.Contains("[ START ] (disabled)", screen);
        }

        [Theory]
        [InlineData("cnc", "CNC-05", null)]
        [InlineData("PRESS-09", "CNC-01,CNC-02,CNC-05,LAS-01,PRESS-01,PRESS-02,SAW-01", "Unable to find a machine with reference: PRESS-09")]
        public void AMachineScanNarrowsTheListToItsMachineOrGroup(string code, string shown, string warning)
        {
            using var s = LicensedHome();
            Tap(s, "Machines", "PRESS-02");

            var screen = s.Do("scan " + code);
            if (warning != null)
            {
                Assert.Contains(warning, screen);
                screen = s.Do("answer OK");
            }
            // Machine rows are the lines indented by two spaces and starting with a digit, as in "
            // 3. CNC-05"; the name after ". " is kept, so the joined list compares names in screen
            // order.
            var machines = screen.Replace("\r", "").Split('\n').Where(l => l.StartsWith("  ") && char.IsDigit(l[2])).Select(l => l.Substring(l.IndexOf(". ") + 2));
            Assert.Equal(shown, string.Join(",", machines));
        }
    }
}
