using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Obbezo.Xam.SM.Models.Interfaces {

    /// <summary>
    /// Object representing Question with Answer possibility.
    /// </summary>
    public interface IQuestionAnswer {

        /// <summary>
        /// Command for Amending the answer
        /// </summary>
        ICommand AmendAnswerCommand { get; }

        /// <summary>
        /// Indicates type of question to be asked
        /// </summary>
        Objects.QuestionType QuestionType { get; }

        /// <summary>
        /// Text of the question to be asked
        /// </summary>
        string QuestionText { get; }

        /// <summary>
        /// Array of potential answers to question.
        /// </summary>
        IList<string> PossibleAnswers { get; }

        /// <summary>
        /// Selected possible answers for select many
        /// </summary>
        ObservableCollection<string> SelectedAnswers { get; set; }

        /// <summary>
        /// Null if answer is not known, contains answer otherwise.
        /// </summary>
        string Answer { get; set; }

        /// <summary>
        /// The answer, in string form, with the unit appended for the user to see
        /// </summary>
        string AnswerWithUnit { get; }

        /// <summary>
        /// Is an answer required?
        /// </summary>
        bool Required { get; }
        /// <summary>
        /// True if <see cref="Answer"/> is not null.
        /// </summary>
        bool HasAnswer { get; }

        /// <summary>
        /// WarningState reports which bound, if any, the current answer has crossed.
        /// </summary>
        WarningStates WarningState { get; }
        bool HasWarning { get; }

        string WarningText { get; }
        /// <summary>
        /// Question exposes the definition behind this answer: its type, limits, warning texts and
        /// unit.
        /// </summary>
        IQuestion Question { get; }
    }

    /// <summary>
    /// None is first, so a default WarningStates value is None, meaning no warning.
    /// </summary>
    public enum WarningStates {
        None,
        Upper,
        Lower
    }
}
