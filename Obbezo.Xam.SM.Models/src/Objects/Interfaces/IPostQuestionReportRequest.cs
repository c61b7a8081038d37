using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    /// <summary>
    /// A online repo post request to send to the server, a collection of responses to questions from the engineer
    /// </summary>
    public interface IPostQuestionReportRequest
    {
        /// <summary>
        /// Exposed only as IEnumerable, so callers cannot add answers through this interface.
        /// </summary>
        IEnumerable<IPostQuestionAnswerRequest> QuestionAnswers { get; }
    }
}
