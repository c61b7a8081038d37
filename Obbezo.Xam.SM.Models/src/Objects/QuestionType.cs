/*
 * Lists question types; only FreeText is numbered, the rest follow from 1 (Number) to 8 (File).
 */
namespace Obbezo.Xam.SM.Models.Objects {
    public enum QuestionType {
        FreeText = 0,
        Number,
        DateTime,
        TimePeriod,
        Selection,
        YesNo,
        SelectMany,
        Photo,
        File
    }
}
