/*
 * Describes an analysis code entry: its entry type, label, list of possible values and an editable
 * current value.
 */
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Enums;
using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface IAnalysisCode
    {
        AnalysisCodeEntryTypes AnalysisCodeEntryType { get; }
        string Label { get; }
        IList<string> PossibleValues { get; }
        /// <summary>
        /// The value is held as a string whatever the entry type.
        /// </summary>
        string Value { get; set; }
    }
}
