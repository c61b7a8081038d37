/*
 * Drives the shop-floor app through scripted taps, typed fields and dialog answers, and checks the
 * rules for starting and stopping an operation's activity. Each test starts a session with
 * ShopFloor.Start and opens an operation by barcode. It waits with Until where the screen changes
 * after a delay, then checks both the screen text and the session's stored operation and activity
 * records. Settings handed to Start, mostly PlainStart plus one extra entry, decide which rule is
 * in force.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using WebApi;
using Xunit;
using static SFDC.Tests.ShopFloor;

namespace SFDC.Tests
{
    /// <summary>
    /// The rules the operation jobs rest on.
    /// </summary>
    public class OperationRuleTests
    {
        [Theory]
        [InlineData("-2", "Quantity entered can not be negative", "OK")]
        [InlineData("9", "Quantity entered is greater than total quantity of operation", "No")]
        [InlineData("abc", "Quantity entered is not valid", "OK")]
        public void AStopQuantityBelowZeroOrPastTheTotalIsNotBooked(string quantity, string warning, string answer)
        {
            // The session is disposable, so each case ends by disposing it even when an assertion
            // fails.
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            // Until is given the screen from START and waits for Stoppable to appear, so the stop
            // steps only begin once the activity is running.
            s.Until(Stoppable, s.Do("tap START"));
            s.Do("tap STOP/PAUSE");
            s.Do("tap Stop/Pause Activity");
            s.Do("type \"Quantity Completed\" " + quantity);
            s.Do("tap Stop/Pause");

            // The quantity is judged when the stop reason is picked, not on tapping Stop/Pause.
            // The completion case shows 4 already done plus 6 reaching 10 and asking the
            // completion questions, so 9 lands past the total and draws a warning. Answering No to
            // that warning declines the stop.
            Assert.Contains(warning, s.Do("tap 1. Break"));
            Assert.Contains(Stoppable, s.Do("answer " + answer));
            Assert.NotNull(s.RunningActivity(5102));
            // The completed quantity stays at 4, so a refused stop books nothing.
            Assert.Equal(4m, s.Operation(5102).Dec("qc"));
        }

        [Fact]
        public void AStopTheServerRefusesLeavesTheOperationShown()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            s.Until(Stoppable, s.Do("tap START"));
            // Another device stops it first.
            s.RunningActivity(5102)["_End"] = DateTime.Now;
            s.Do("tap STOP/PAUSE");
            s.Do("tap Stop/Pause Activity");
            s.Do("tap Stop/Pause");

            // The refusal comes back after the tap, so Until waits for its text.
            Assert.Contains("has no activity running", s.Until("has no activity running", s.Do("tap 1. Break")));
            // After OK the stop screen with its comment field stays open instead of leaving the
            // operation.
            Assert.Contains("Comment:", s.Do("answer OK"));
        }

        [Fact]
        public void AStopQuantityThatBringsTheTotalUpAsksTheCompletionQuestions()
        {
            using var s = ShopFloor.Start(settings: PlainStart);
            s.OpenOperation("5102");
            s.Until(Stoppable, s.Do("tap START"));
            s.Do("tap STOP/PAUSE");
            s.Do("tap Stop/Pause Activity");
            s.Do("type \"Quantity Completed\" 6");
            s.Do("tap Stop/Pause");

            // The 6 entered bring the completed quantity from 4 to 10, and that opens the works
            // order's completion inspection before anything is booked.
            Assert.Contains("== Completion Inspection - WO-5001 ==", s.Do("tap 1. Break"));
            s.Do("tap 1. Yes");
            s.Until("== WorkOrderDetail ==", s.Do("tap CONFIRM"));
            // The quantity is booked only after the inspection is answered and confirmed.
            Assert.Equal(10m, s.Operation(5102).Dec("qc"));
        }

        [Theory]
        [InlineData("0427", "5102", "Please complete your active operation before starting another.", "OK")]
        [InlineData("1234", "5105", "Previous operation/s in sequence not complete.", "No")]
        public void AStartWaitsForTheUsersOtherOperationAndWarnsOfEarlierOnes(string pin, string barcode, string message, string answer)
        {
            // The first argument is the PIN; SingleOperationOnly=True is added on top of the
            // PlainStart settings.
            using var s = ShopFloor.Start(pin, PlainStart.Append("SingleOperationOnly=True").ToArray());
            s.OpenOperation(barcode);

            // PIN 0427 already has an operation running, so the start is blocked. PIN 1234 opening
            // 5105 is warned that earlier operations in the sequence are open, and the test
            // answers No.
            Assert.Contains(message, s.Until(message, s.Do("tap START")));
            s.Do("answer " + answer);
            // RunningActivity takes a second argument, "4" for PIN 0427 and "3" otherwise; in both
            // cases no activity was started.
            Assert.Null(s.RunningActivity(long.Parse(barcode), pin == "0427" ? "4" : "3"));
        }

        [Theory]
        [InlineData(false, "Question 1 must be answered")]
        [InlineData(true, "must be between 2 and 12")]
        public void InspectionAnswersAreNeededAndInsideTheirLimitsBeforeTheStart(bool answer, string message)
        {
            // Only supplementary operations are turned off here, without PlainStart, and START
            // then opens the start inspection.
            using var s = ShopFloor.Start(settings: "EnableSupplimentaryOperations=False");
            s.OpenOperation("5102");
            s.Do("tap START");
            // False leaves question 1 unanswered. True answers it but gives 15 for the coolant
            // question, outside its 2 to 12 range.
            if (answer)
            {
                s.Do("tap 1. Yes");
                s.Do("type \"2. Coolant concentration\" 15");
            }

            Assert.Contains(message, s.Do("tap CONFIRM"));
            Assert.Contains("== Start Inspection - WO-5001 ==", s.Do("answer OK"));
            // Neither refusal stores inspection answers or starts an activity.
            Assert.Empty(s.Company().InspectionAnswers);
            Assert.Null(s.RunningActivity(5102));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void NotesAndNonConformanceAreOfferedAsTheServerAllows(bool notesDisabled, bool ncTypes)
        {
            using var s = ShopFloor.Start(settings: PlainStart.Append("DisableOperationNotes=" + notesDisabled).ToArray());
            if (!ncTypes)
                s.Company().NCTypes["atl"] = new JArray();
            var screen = s.OpenOperation("5102");
            // The notes button shows exactly when notes are not disabled.
            Assert.Equal(!notesDisabled, screen.Contains("[ Operation Notes ]"));

            s.Until(Stoppable, s.Do("tap START"));
            // Non-Conformance is offered on the stop screen only while types exist.
            Assert.Equal(ncTypes, s.Do("tap STOP/PAUSE").Contains("[ Non-Conformance ]"));
        }
    }
}
