/*
 * Shows a user prompt for an analysis-code answer and hands the answer back as a string through
 * the caller's TaskCompletionSource. It also checks a numeric question answer against optional
 * limits. AnswerQuestion picks a text, number, choice or date dialog from the entry type and sends
 * it through MessagingService. It returns at once, and the dialog's completion callback later sets
 * the task's result. ValidateAnswer is a separate synchronous check that reports why a value
 * fails.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public class AnalysisCodeCoordinator
    {
        /// <summary>
        /// The caller should await tcs.Task rather than rely on the return. TrySetResult is used,
        /// so a second completion is ignored instead of throwing.
        /// </summary>
        public static void AnswerQuestion(IAnalysisCode questionAnswer, TaskCompletionSource<string> tcs)
        {
            switch (questionAnswer.AnalysisCodeEntryType)
            {
                case AnalysisCodeEntryTypes.Text:

                    // Free text goes back unchanged, and the current value is offered as the
                    // starting input.
                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayAskInput, new MessagingServiceAskInput
                    {
                        InputType = InputType.Default,
                        Title = "Answer Question",
                        Question = questionAnswer?.Label,
                        CurrentValue = questionAnswer.Value,
                        OnCompleted = (ans) => tcs.TrySetResult(ans)
                    });

                    break;

                case AnalysisCodeEntryTypes.Number:

                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayAskInput, new MessagingServiceAskInput
                    {
                        InputType = InputType.Number,
                        Title = "Answer Question",
                        Question = questionAnswer?.Label,
                        CurrentValue = questionAnswer.Value,
                        Validate = (result) =>
                        {
                            // An empty message means the input passed, so one check at the end
                            // both shows the alert and decides the return value.
                            var message = "";

                            // decimal.TryParse uses the current culture. "12.5" passes where the
                            // decimal separator is a dot, and "abc" always fails.
                            if (!decimal.TryParse(result, out var d))
                            {
                                message = "Please enter a valid number.";
                            }

                            if (!string.IsNullOrEmpty(message))
                            {
                                MessagingService.Current.SendMessage(CommonMessageKeys.DisplayAlert, new MessagingServiceAlert
                                {
                                    Title = "Validation Error",
                                    Message = message,
                                    Cancel = "OK"
                                });

                                // Returning false tells the dialog the input was rejected, after
                                // the alert has been raised.
                                return false;
                            }

                            return true;
                        },
                        OnCompleted = (ans) => tcs.TrySetResult(ans)
                    });

                    break;

                case AnalysisCodeEntryTypes.YesNo:

                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayChoice, new MessagingServiceChoice
                    {
                        Title = questionAnswer?.Label,
                        Cancel = "Cancel",
                        Items = new string[] { "Yes", "No" },
                        OnCompleted = (ans) =>
                        {
                            // Yes and No become "True" and "False", and Cancel becomes an empty
                            // string. Any other reply also falls through to "False".
                            if (ans == "Cancel") tcs.TrySetResult("");
                            else if (ans == "Yes") tcs.TrySetResult("True");
                            else tcs.TrySetResult("False");
                        }
                    });

                    break;

                case AnalysisCodeEntryTypes.DDL:

                    // The choices come from the code's own PossibleValues, and Cancel is turned
                    // into an empty string.
                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayChoice, new MessagingServiceChoice
                    {
                        Title = questionAnswer?.Label,
                        Cancel = "Cancel",
                        Items = questionAnswer.PossibleValues.ToArray(),
                        OnCompleted = (ans) => tcs.TrySetResult(ans == "Cancel" ? "" : ans)
                    });

                    break;

                case AnalysisCodeEntryTypes.Date:
                    // An existing value that parses as a date preselects it, and an unparseable
                    // one opens with null. The picked value is returned through DateTime.ToString,
                    // so its format depends on the culture, and no pick gives an empty string.
                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayDateTimeDialog, new MessagingServiceAskDateTime
                    {
                        Title = questionAnswer?.Label,
                        DateTime = DateTime.TryParse(questionAnswer.Value, out var d) ? (DateTime?)d : null,
                        OnCompleted = (ans) => tcs.TrySetResult(ans.HasValue ? ans.ToString() : "")
                    });
                    break;

                // Other entry types send no dialog, so this method leaves tcs uncompleted and an
                // awaiting caller keeps waiting unless something else completes it.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reports the outcome of ValidateAnswer, so a caller can tell a parse failure apart from
        /// an out-of-range number.
        /// </summary>
        public enum AnswerValidation
        {
            Valid,
            Invalid,
            UpperLimit,
            LowerLimit
        }

        /// <summary>
        /// Non-number questions are accepted without looking at the text. A number is parsed first,
        /// then checked against the upper limit and then the lower one. With limits 0 and 10, "12"
        /// gives UpperLimit, "-1" gives LowerLimit, "abc" gives Invalid and "10" gives Valid.
        /// </summary>
        public static AnswerValidation ValidateAnswer(IQuestionAnswer qa, string result)
        {
            if (qa.QuestionType != QuestionType.Number)
            {
                return AnswerValidation.Valid;
            }

            if (!decimal.TryParse(result, out var d))
            {
                return AnswerValidation.Invalid;
            }

            // A null limit skips its check, and the strict comparison lets a value equal to the
            // limit through.
            if (qa.Question.UpperLimit != null && d > qa.Question.UpperLimit)
            {
                return AnswerValidation.UpperLimit;
            }

            if (qa.Question.LowerLimit != null && d < qa.Question.LowerLimit)
            {
                return AnswerValidation.LowerLimit;
            }

            return AnswerValidation.Valid;
        }
    }
}
