/*
 * Describes a question's text, order, type, unit, default answer and whether it is required,
 * removed or allows several selections.
 */
using Obbezo.Xam.SM.Models.Objects;
using System;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface IQuestion
    {
        string QuestionText { get; }
        bool Removed { get; }
        long Order { get; }
        bool Required { get; }

        bool SelectMany { get; }

        string DefaultAnswer { get; }

        /// <summary>
        /// Warning thresholds, with their texts, and the hard limits below are separate nullable
        /// decimals, so either side of each may be left unset.
        /// </summary>
        decimal? UpperWarning { get; }
        decimal? LowerWarning { get; }

        string UpperWarningText { get; }
        string LowerWarningText { get; }
        decimal? UpperLimit { get; }

        decimal? LowerLimit { get; }

        string Unit { get; }

        QuestionType Type { get; }
    }
}
