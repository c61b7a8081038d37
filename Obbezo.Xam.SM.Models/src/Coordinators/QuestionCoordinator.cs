/*
 * Collects answers to report questions by posting a MessagingService request that matches each
 * question type and completing the caller's TaskCompletionSource from the dialog's OnCompleted
 * callback. AnswerQuestion returns as soon as the message is sent; the caller awaits tcs.Task for
 * the answer, which several dialogs turn into an empty string on cancel or no choice.
 * ValidateAnswer works on its own and reports which limit a numeric answer broke.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Services;

namespace Obbezo.Xam.SM.Models.Coordinators {
	public class QuestionCoordinator {
        /// <summary>
        /// Result of ValidateAnswer: UpperLimit and LowerLimit name the bound a number crossed, and
        /// Invalid means the text did not parse.
        /// </summary>
        public enum AnswerValidation
        {
            Valid,
            Invalid,
            UpperLimit,
            LowerLimit
        }

		/// <summary>
		/// Because completions use TrySetResult, only the first one counts and later calls are
		/// ignored. For any question type not listed, nothing is sent and tcs is left as it was.
		/// </summary>
		public static void AnswerQuestion(IQuestionAnswer questionAnswer, TaskCompletionSource<string> tcs) 
        {            
			switch (questionAnswer.QuestionType) {
				case Objects.QuestionType.Number:
					// Number input is pre-filled with AnswerWithUnit rather than the bare Answer.
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskInput>("DisplayAskInput", new Common.Models.Classes.MessagingServiceAskInput() {
						InputType = Common.Models.Classes.InputType.DecimalNumber,
						Title = "Answer Question",
						Question = questionAnswer?.QuestionText ?? null,
                        CurrentValue = questionAnswer.AnswerWithUnit,
                        Validate = (result) => {
                            // Rejects text that does not parse and values outside the question's
                            // limits, posting an alert and returning false. For example, with
                            // limits 0 and 10, entering 12 alerts "Above acceptable input range!
                            // (10)" and "abc" alerts "Please enter a valid number."
                            string msg = "";
                            if (decimal.TryParse(result, out decimal val))
                            {
                                if (val < questionAnswer.Question.LowerLimit)
                                    msg = $"Below acceptable input range! ({questionAnswer.Question.LowerLimit})";
                                else if (val > questionAnswer.Question.UpperLimit)
                                    msg = $"Above acceptable input range! ({questionAnswer.Question.UpperLimit})";
                            } 
                            else msg = "Please enter a valid number.";

                            if (!string.IsNullOrEmpty(msg))
                            {
                                MessagingService.Current.SendMessage<MessagingServiceAlert>("DisplayAlert", new MessagingServiceAlert()
                                {
                                    Title = "Validation Error",
                                    Message = msg,
                                    Cancel = "OK"
                                });
                                return false;
                            }
                            return true;
                        },
                        OnCompleted = (ans) => {
							tcs.TrySetResult(ans);
						}
					}); 
					break;
				case Objects.QuestionType.FreeText:
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskInput>("DisplayAskInput", new Common.Models.Classes.MessagingServiceAskInput() {
						InputType = Common.Models.Classes.InputType.Default,
						Title = "Answer Question",
						Question = questionAnswer?.QuestionText ?? null,
						CurrentValue = questionAnswer.Answer,
						OnCompleted = (ans) => {
							tcs.TrySetResult(ans);
						}
					}); 
					break;
				case Objects.QuestionType.Selection:
				case Objects.QuestionType.YesNo:
					// Selection and YesNo share one blocking choice list with options sorted
					// alphabetically; choosing Cancel completes with an empty string.
					MessagingService.Current.SendMessage<MessagingServiceChoice>("DisplayBlockingQuestion", new MessagingServiceChoice() {
						Title = questionAnswer?.QuestionText ?? null,
						Cancel = "Cancel",
						Items = questionAnswer.PossibleAnswers.OrderBy(x=>x).ToArray(),
						OnCompleted = (ans) => {
							if (ans != "Cancel") 
                                tcs.TrySetResult(ans);
                            else
                                tcs.TrySetResult("");
						}
					});
					break;
				case Objects.QuestionType.SelectMany:
					// The current Answer is passed as SelectedItems, and whatever string the
					// dialog returns is stored unchanged.
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceMultiSelect>("DisplayMultiChoice", new Common.Models.Classes.MessagingServiceMultiSelect() {
						Title = questionAnswer?.QuestionText ?? null,
						Items = questionAnswer.PossibleAnswers.OrderBy(x=>x).ToList(),
                        SelectedItems = questionAnswer.Answer,
						OnCompleted = (ans) => {
							tcs.TrySetResult(ans);
						}
					});
					break;
				case Objects.QuestionType.DateTime:
					// The stored answer pre-fills the picker only if it parses as a date; a picked
					// value is stored via ToString, so its format follows the current culture, and
					// no value becomes an empty string.
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskDateTime>("DisplayDateTimeDialog", new Common.Models.Classes.MessagingServiceAskDateTime() {
						Title = questionAnswer?.QuestionText ?? null,
						DateTime = (DateTime.TryParse(questionAnswer.Answer, out DateTime ans)) ? ans :  (DateTime?)null,
						OnCompleted = (DateTime? ans) => {
							if (ans != null)
								tcs.TrySetResult(ans.ToString());
							else
                                tcs.TrySetResult("");
						}
					});
					break;
				case Objects.QuestionType.TimePeriod:
					// Same pattern as the date picker: the stored answer pre-fills only if it
					// parses as a TimeSpan, and no value becomes an empty string.
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskTimePeriod>("DisplayTimePeriodDialog", new Common.Models.Classes.MessagingServiceAskTimePeriod()
					{
						Title = questionAnswer?.QuestionText ?? null,
						TimePeriod = (TimeSpan.TryParse(questionAnswer.Answer, out TimeSpan anst)) ? anst : (TimeSpan?)null,
						OnCompleted = (TimeSpan? ans) => {
							if (ans != null)
								tcs.TrySetResult(ans.ToString());
							else tcs.TrySetResult("");
						}
					});
					break;
				case Objects.QuestionType.File:
					// File and Photo use the same request type under different message names; a
					// null or empty result becomes an empty string in both.
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskFile>("DisplayAskFile", new Common.Models.Classes.MessagingServiceAskFile()
					{
						Title = questionAnswer?.QuestionText ?? null,
						OnCompleted = (ans) => {
							if (!string.IsNullOrEmpty(ans))
								tcs.TrySetResult(ans);
							else
                                tcs.TrySetResult("");
						}
					});
					break;
				case Objects.QuestionType.Photo:
					MessagingService.Current.SendMessage<Common.Models.Classes.MessagingServiceAskFile>("DisplayAskPhoto", new Common.Models.Classes.MessagingServiceAskFile()
					{
						Title = questionAnswer?.QuestionText ?? null,
						OnCompleted = (ans) => {
							if (!string.IsNullOrEmpty(ans))
								tcs.TrySetResult(ans);
							else
                                tcs.TrySetResult("");
						}
					});
					break;
				default:
					break;
			}
		}

        /// <summary>
        /// Only Number questions are checked, and every other type is Valid. The upper bound is
        /// tested before the lower. For example, with limits 5 and 10, "4" gives LowerLimit, "11"
        /// UpperLimit, "7" Valid and "x" Invalid.
        /// </summary>
        public static AnswerValidation ValidateAnswer(IQuestionAnswer qa, string result)
        {
            if (qa.QuestionType == Objects.QuestionType.Number)
            {
                if (!decimal.TryParse(result, out decimal dec)) return AnswerValidation.Invalid;
                else if (dec > qa.Question.UpperLimit) return AnswerValidation.UpperLimit;
                else if (dec < qa.Question.LowerLimit) return AnswerValidation.LowerLimit;
                else return AnswerValidation.Valid;
            }
            return AnswerValidation.Valid;
        }
	}
}
