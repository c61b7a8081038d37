/*
 * Keeps a question's answer text and derives display values from the question the subclass
 * supplies: the answer with its unit, a multiple selection split out of Answer, and a warning when
 * a numeric answer passes the question's bounds. Setting Answer notifies each property derived
 * from it so bound views refresh, and the amend command posts a message whose subscriber writes
 * the new Answer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Services;
using SQLite;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// The answer side shared by equipment and appointment questions: the answer text, the unit
    /// and warning bounds of its question, and the command that asks the user for a new answer.
    /// A multiple selection is kept in Answer as one ", "-separated string.
    /// </summary>
    public abstract class QuestionAnswer : ObservableObject, IQuestionAnswer
    {
        /// <summary>
        /// Used both to join and to split selections, so a choice that itself contains ", " comes
        /// back as two.
        /// </summary>
        private const string SelectionSeparator = ", ";
        private string _answer;

        [Ignore, JsonIgnore]
        public abstract IQuestion Question { get; }

        [Ignore, JsonIgnore]
        public abstract IList<string> PossibleAnswers { get; }

        public string Answer
        {
            get => _answer;
            set
            {
                // SetProperty returns false for an unchanged value, so the dependants are notified
                // only on a real change.
                if (SetProperty(ref _answer, value))
                {
                    OnPropertyChanged(nameof(HasAnswer));
                    OnPropertyChanged(nameof(AnswerWithUnit));
                    OnPropertyChanged(nameof(SelectedAnswers));
                    OnPropertyChanged(nameof(WarningState));
                    OnPropertyChanged(nameof(HasWarning));
                    OnPropertyChanged(nameof(WarningText));
                }
            }
        }

        /// <summary>
        /// Free text until the question is loaded.
        /// </summary>
        [Ignore, JsonIgnore]
        public QuestionType QuestionType => Question?.Type ?? QuestionType.FreeText;

        [Ignore, JsonIgnore]
        public string QuestionText => Question?.QuestionText;

        [Ignore, JsonIgnore]
        public bool Required => Question?.Required ?? false;

        /// <summary>
        /// An empty string counts as answered; only null does not.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool HasAnswer => Answer != null;

        /// <summary>
        /// E.g. "12.5" with unit "bar" gives "12.5 bar"; an empty answer or unit leaves Answer as
        /// is.
        /// </summary>
        [Ignore, JsonIgnore]
        public string AnswerWithUnit => string.IsNullOrEmpty(Answer) || string.IsNullOrEmpty(Question?.Unit) ? Answer : $"{Answer} {Question.Unit}";

        [Ignore, JsonIgnore]
        public ObservableCollection<string> SelectedAnswers
        {
            // A new collection on each read, so changing it does not change Answer; a null Answer
            // gives an empty one.
            get => new ObservableCollection<string>((Answer ?? "").Split(new[] { SelectionSeparator }, StringSplitOptions.RemoveEmptyEntries));
            // An empty collection stores "", which HasAnswer counts as answered.
            set => Answer = value == null ? null : string.Join(SelectionSeparator, value);
        }

        /// <summary>
        /// Which warning bound a numeric answer has crossed.
        /// </summary>
        [Ignore, JsonIgnore]
        public WarningStates WarningState
        {
            get
            {
                // Missing questions and non-numeric answers, parsed in the current culture, give
                // no warning.
                if (Question == null || !decimal.TryParse(Answer, out var value))
                    return WarningStates.None;
                // Bounds are exclusive and upper is checked first: with UpperWarning 10, an answer
                // of 10 gives None and 10.1 gives Upper.
                if (Question.UpperWarning.HasValue && value > Question.UpperWarning.Value)
                    return WarningStates.Upper;
                if (Question.LowerWarning.HasValue && value < Question.LowerWarning.Value)
                    return WarningStates.Lower;
                return WarningStates.None;
            }
        }

        [Ignore, JsonIgnore]
        public bool HasWarning => WarningState != WarningStates.None;

        [Ignore, JsonIgnore]
        public string WarningText
        {
            get
            {
                switch (WarningState)
                {
                    case WarningStates.Upper: return Question.UpperWarningText;
                    case WarningStates.Lower: return Question.LowerWarningText;
                    // Empty, not null, when no bound is crossed.
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Asks the app to let the user answer this question again; the subscriber sets Answer.
        /// </summary>
        [Ignore, JsonIgnore]
        public ICommand AmendAnswerCommand => new Command(() =>
            MessagingService.Current.SendMessage(MessageKeys.QuestionAnswerRequired, new TaskCompletionMessageWrapper<IQuestionAnswer, bool>(this)));
    }
}
