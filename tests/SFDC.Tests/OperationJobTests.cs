/*
 * Drives the shop-floor app through scripted commands: taps, typed values, picks and dialog
 * answers, each sent through Do, which returns the screen text that follows. Every test starts its
 * own session in a using block, so no state carries between tests. The settings string or array
 * turns features such as inspections, supplementary operations or full completion on or off. Until
 * is given a marker text, such as a heading or Stoppable, together with the result of a Do call,
 * and it returns the screen used for the next checks. RunningActivity, LastActivity, Operation and
 * Company read back stored records, so each test checks both what is shown and what was saved.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using WebApi;
using Xunit;
using static SFDC.Tests.ShopFloor;

namespace SFDC.Tests
{
    /// <summary>
    /// The operation jobs, behind the licence check, against the server stand-in.
    /// </summary>
    public class OperationJobTests
    {
        /// <summary>
        /// Opening operation 5102 lists its machines with CNC-02 preselected. Choosing CNC-01 and
        /// starting must disable START and record an activity whose smid is 81, mr is CNC-01 and ir
        /// is false.
        /// </summary>
        [Fact]
        public void OpensAnOperationAndStartsItOnAMachineOrAsRework()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            var screen = s.OpenOperation("5102");
            Assert.Contains("CNC - CNC-MILL - Mill housing", screen);
            Assert.Contains("Select Machine: [CNC-02  (one of: CNC-01 | CNC-02)]", screen);

            s.Do("type \"Select Machine\" CNC-01");
            screen = s.Until(Stoppable, s.Do("tap START"));
            Assert.Contains("[ START ] (disabled)", screen);
            var activity = s.RunningActivity(5102);
            // The three fields are compared as one tuple, so a failure reports the whole triple at
            // once.
            Assert.Equal((81L, "CNC-01", false), (activity.Long("smid"), activity.Str("mr"), activity.Bool("ir")));

            // A complete operation can only be reworked, here on its machine group.
            s.Do("back");
            screen = s.OpenOperation("5101");
            Assert.Contains("[ START ] (disabled)", screen);
            s.Do("tap SAW - SAW-BLK - Saw blanks");
            Assert.DoesNotContain("Select Machine", s.Screen);
            s.Until(Stoppable, s.Do("tap REWORK"));
            activity = s.RunningActivity(5101);
            // Rework skips the machine picker, so the activity gets smid 0, the group name SAW-GRP
            // as mr, and ir true.
            Assert.Equal((0L, "SAW-GRP", true), (activity.Long("smid"), activity.Str("mr"), activity.Bool("ir")));
        }

        [Fact]
        public void StartsChosenSupplementaryOperationsWithTheMainOne()
        {
            // Inspection questions are off, so START leads straight to the supplementary list
            // instead of an inspection.
            using var s = ShopFloor.Start(settings: "EnableInspectionQuestions=False");
            s.OpenOperation("5102");

            var screen = s.Do("tap START");
            Assert.Contains("== SupplementaryOperations ==", screen);
            Assert.Contains("1. 25 | Drill cross holes", screen);
            // The list must leave out operations that belong elsewhere, such as Saw blanks.
            Assert.DoesNotContain("Saw blanks", screen);
            Assert.Contains("2. 40 | Final inspection", s.Do("tap Labour"));
            s.Do("tap 1. Deburr");
            screen = s.Until(Stoppable, s.Do("tap CONFIRM"));

            Assert.Contains("== Operation Detail ==", screen);
            // Only the ticked supplementary operation starts with the main one: after CONFIRM,
            // 5102 and 5103 have running activities, while 5104 and 5105 have none.
            Assert.NotNull(s.RunningActivity(5102));
            Assert.NotNull(s.RunningActivity(5103));
            Assert.Null(s.RunningActivity(5104));
            Assert.Null(s.RunningActivity(5105));
        }

        [Fact]
        public void AnswersTheStartInspectionWithAPhoto()
        {
            // Supplementary operations are off, so START opens the start inspection directly.
            using var s = ShopFloor.Start(settings: "EnableSupplimentaryOperations=False");
            var photo = Path.Combine(s.DataFolder, "setup.jpg");
            // The photo is a short byte array written to the session's data folder, and the same
            // bytes are compared later in Base64 form.
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            s.OpenOperation("5102");

            Assert.Contains("== Start Inspection - WO-5001 ==", s.Do("tap START"));
            s.Do("tap 1. Yes");
            s.Do("type \"2. Coolant concentration\" 11");
            Assert.Contains("== dialog: Camera ==", s.Do("tap 3. Take Photo"));
            s.Do("answer " + photo);
            // A coolant value of 11 lies outside the 5-10 % range, so CONFIRM raises a warning,
            // and the activity starts only after it is answered Yes.
            Assert.Contains("Above the 5-10 % working range", s.Do("tap CONFIRM"));
            s.Until(Stoppable, s.Do("answer Yes"));

            var answers = s.Company().InspectionAnswers;
            // The photo answer is stored as the text jpg, with the image itself held in img of the
            // third answer.
            Assert.Equal(new[] { "Yes", "11", "jpg" }, answers.Select(a => a.Str("ans")));
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(photo)), answers[2].Str("img"));
            Assert.NotNull(s.RunningActivity(5102));
        }

        [Fact]
        public void StopsWithAQuantityAndReasonThenFullyCompletes()
        {
            // Appending FullyComplete=True to the plain settings is what makes the Fully Complete
            // option appear on the stop screen.
            using var s = ShopFloor.Start(settings: PlainStart.Append("FullyComplete=True").ToArray());
            s.OpenOperation("5102");
            s.Until(Stoppable, s.Do("tap START"));

            Assert.Contains("[ Fully Complete ]", s.Do("tap STOP/PAUSE"));
            s.Do("tap Stop/Pause Activity");
            s.Do("type \"Quantity Completed\" 3");
            Assert.Contains("3. [ Machine fault ]", s.Do("tap Stop/Pause"));
            var screen = s.Until("== WorkOrderDetail ==", s.Do("tap 3. Machine fault"));
            var stopped = s.LastActivity(5102);
            Assert.Equal((3m, 3L), (stopped.Dec("_Quantity"), stopped.Long("_StopReasonID")));
            // Stopping with a quantity of 3 and the third reason records _Quantity 3 and
            // _StopReasonID 3, and the operation's qc then reads 7.
            Assert.Equal(7m, s.Operation(5102).Dec("qc"));

            // Completing books what remains, after the completion inspection.
            s.Until("Comment:", s.Do("tap OP20"));
            s.Until(Stoppable, s.Do("tap START"));
            s.Do("tap STOP/PAUSE");
            s.Do("tap Fully Complete");
            Assert.Contains("== Completion Inspection - WO-5001 ==", s.Do("tap Fully Complete"));
            s.Do("tap 1. Yes");
            screen = s.Until("== WorkOrderDetail ==", s.Do("tap CONFIRM"));
            Assert.Contains("20 OP20", screen);
            Assert.Equal(3m, s.LastActivity(5102).Dec("_Quantity"));
            // The remainder here is 10 - 7 = 3, so the last activity's _Quantity is 3 again and qc
            // ends at 10.
            Assert.Equal(10m, s.Operation(5102).Dec("qc"));
        }

        [Fact]
        public void MultiStartsCollectedAndScannedOperationsThenStopsThemAll()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5111");
            Assert.Contains("Operation was added to the multi start list", s.Do("tap Add To Multi Start"));
            s.Do("answer OK");
            Assert.Contains("LASER - LAS-CUT - Laser cut", s.Do("tap Multi Start"));
            s.Do("tap BarcodeScan");
            Assert.Contains("QA - QA-FIN - Final inspection", s.Do("answer 5104"));
            Assert.Contains("Activities Started Succesfully", s.Until("Succesfully", s.Do("tap Start")));
            var group = s.RunningActivity(5111).Long("_Group");
            Assert.True(group > 0);
            // The operation added from its detail screen and the one scanned as 5104 start
            // together, and both must carry the same positive _Group.
            Assert.Equal(group, s.RunningActivity(5104).Long("_Group"));

            s.Do("back");
            s.Do("tap CloseCircle");
            s.Do("back");
            s.OpenOperation("5111");
            s.Do("tap STOP/PAUSE");
            var screen = s.Do("tap Multi Stop/Pause Activities");
            Assert.Contains("1. WO-5001 | OP40", screen);
            Assert.Contains("2. WO-5002 | OP10", screen);
            s.Do("type \"1. QA - QA-FIN - Final inspection\" ten");
            // A non-numeric quantity is refused with a message before any stop is sent, and the
            // dialog must be answered before the next step.
            Assert.Contains("is not valid", s.Do("tap Stop/Pause Activities"));
            s.Do("answer OK");
            // A stop without the network is reported and the operation stays shown.
            s.Do("network off");
            s.Do("tap STOP/PAUSE");
            s.Do("tap Multi Stop/Pause Activities");
            Assert.Contains("Failed to complete the end operations process", s.Do("tap Stop/Pause Activities"));
            Assert.Contains("Comment:", s.Do("answer OK"));
            s.Do("network on");
            s.Do("tap STOP/PAUSE");
            s.Do("tap Multi Stop/Pause Activities");
            s.Do("type \"1. QA - QA-FIN - Final inspection\" 10");
            s.Do("type \"2. LASER - LAS-CUT - Laser cut\" 8");
            s.Until("== Dashboard ==", s.Do("tap Stop/Pause Activities"));

            // Each row takes its own quantity, so 5104 stores 10 and 5111 stores 8. Neither keeps
            // a running activity.
            Assert.Equal((10m, 8m), (s.LastActivity(5104).Dec("_Quantity"), s.LastActivity(5111).Dec("_Quantity")));
            Assert.Null(s.RunningActivity(5104));
            Assert.Null(s.RunningActivity(5111));
        }

        [Fact]
        public void EndsTheActivityAndRaisesANonConformance()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            s.Until(Stoppable, s.Do("tap START"));
            s.Do("tap STOP/PAUSE");
            Assert.Contains("2. [ Surface damage ]", s.Do("tap Non-Conformance"));
            s.Do("pick 2");
            // Ending for a non-conformance closes the running activity before the NC form is even
            // submitted.
            s.Until("== Submit Non-Conformance ==", s.Do("tap End/Sumbit NC"));
            Assert.Null(s.RunningActivity(5102));

            // Submitting without a TCM user is refused with a dialog, and the form stays open for
            // the remaining fields.
            Assert.Contains("Please select the TCM user", s.Do("tap Submit"));
            s.Do("answer OK");
            s.Do("type \"Select TCM User\" Tom Reed");
            s.Do("type \"1. Select Root Cause\" Machine");
            s.Do("type Details Chatter marks on bore 2");
            Assert.Contains("NC Reference: 1001", s.Until("NC Reference", s.Do("tap Submit")));

            var task = s.Company().NCTasks.Single();
            // The stored task carries the chosen reason under nct, auid 32 and oid 5102. Its atl
            // list holds the root cause that was typed.
            Assert.Equal(("Surface damage", 32L, 5102L), (task["nct"]["sv"].Value<string>("ln"), task.Long("auid"), task.Long("oid")));
            Assert.Equal("Machine", task["atl"][0]["sv"].Value<string>("ln"));
            var screen = s.Do("tap Finish");
            Assert.Contains("== Operation Detail ==", screen);
            // The newline check makes sure nothing such as the disabled suffix follows START, so
            // the operation can be started again.
            Assert.Contains("[ START ]" + Environment.NewLine, screen);
        }

        [Fact]
        public void SavesTheOperationComment()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            s.Do("type Comment Use the soft jaws; torque 40 Nm");
            s.Do("tap Save");
            // The comment is stored exactly as typed, semicolon included, under com of the
            // operation.
            Assert.Equal("Use the soft jaws; torque 40 Nm", s.Operation(5102).Str("com"));
        }

        [Fact]
        public void ListsTheNotesAndAddsOneWithATitle()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            Assert.Contains("1. < Fixture Fixture F-12 is in the tool store", s.Do("tap Operation Notes"));
            s.Do("tap Add Operation Note");

            s.Do("type Title");
            // A blank title is refused on the form, and the operation still holds only its one
            // existing note.
            Assert.Contains("Title is required: []", s.Do("tap SAVE"));
            Assert.Single(s.Operation(5102).Objects("on"));

            s.Do("type Title Burr on bore");
            s.Do("type Notes Bore 2 has a burr");
            Assert.Contains("2. < Burr on bore Bore 2 has a burr Dave Miller", s.Do("tap SAVE"));
            var note = s.Operation(5102).Objects("on").Last();
            // The new note is the last entry in on, with CreatedBy filled in by the app rather
            // than typed.
            Assert.Equal(("Burr on bore", "Bore 2 has a burr", "Dave Miller"), (note.Str("Title"), note.Str("Note"), note.Str("CreatedBy")));
        }

        [Fact]
        public void ShowsTheUsersActiveOperations()
        {
            using var s = ShopFloor.Start("0427", PlainStart);
            var screen = s.Do("tap User Activity (2)");
            Assert.Contains("== Active Operations ==", screen);
            Assert.Contains("WO-5002 | ", screen);
            Assert.Contains("PRESS - PRS-FLD - Fold", screen);

            // Each pick opens that active operation, which is checked by its code and its shown
            // count: 6/20 for the first and 1/3 for the second.
            screen = s.Until(Stoppable, s.Do("pick 1"));
            Assert.Contains("OP20", screen);
            Assert.Contains("6/20", screen);

            // The operation is asked for by its ID, which is not its barcode.
            s.Do("back");
            screen = s.Until(Stoppable, s.Do("pick 2"));
            Assert.Contains("Assemble", screen);
            Assert.Contains("1/3", screen);
        }
    }
}
