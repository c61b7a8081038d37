using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Case
{
    /// <summary>
    /// Describes one analysis code field of a case: its label, how it is entered and, for a
    /// drop-down, the values to pick from. A case's codes refer to it by Index.
    /// </summary>
    public class CaseAnalysisCodeMapping : Infrastructure.AnalysisCodeMapping
    {
    }
}
