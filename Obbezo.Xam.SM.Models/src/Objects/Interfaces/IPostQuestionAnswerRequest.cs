/*
 * Describes one answer sent in a question report: question identifier and type, answer text and a
 * separate answer file, all settable.
 */
using Obbezo.Xam.SM.Models.Objects;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface IPostQuestionAnswerRequest
    {
        string Answer { get; set; }

        string AnswerFile { get; set; }

        long QuestionID { get; set; }

        QuestionType QuestionType { get; set; }
    }
}
