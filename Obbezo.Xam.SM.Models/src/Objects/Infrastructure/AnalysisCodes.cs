using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Enums;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// Describes one analysis code field: its label, how it is entered and, for a drop-down, the
    /// values to pick from. Codes refer to their mapping by Index.
    /// </summary>
    public abstract class AnalysisCodeMapping
    {
        [PrimaryKey]
        public int Index { get; set; }

        public string Label { get; set; }

        public AnalysisCodeEntryTypes EntryType { get; set; }

        [TextBlob("PossibleValuesBlobbed")]
        public List<string> PossibleValues { get; set; }

        [JsonIgnore]
        public string PossibleValuesBlobbed { get; set; }
    }

    /// <summary>
    /// One analysis code value held on a case or a piece of equipment. Its label, entry type and
    /// choices come from the stored mapping with the same Index.
    /// </summary>
    public abstract class AnalysisCode<TMapping> : IAnalysisCode where TMapping : AnalysisCodeMapping, new()
    {
        private TMapping _mapping;

        protected AnalysisCode()
        {
        }

        protected AnalysisCode(int index, string value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Read from the local repository on first use; null when no mapping with this index has
        /// been downloaded.
        /// </summary>
        [JsonIgnore]
        public TMapping Mapping
        {
            get
            {
                if (_mapping == null && AppContainer.Container != null)
                {
                    var index = Index;
                    _mapping = AppContainer.Container.Resolve<ILocalRepository>().SingleOrDefault<TMapping>(c => c.Index == index, true);
                }
                return _mapping;
            }
        }

        [JsonIgnore]
        public AnalysisCodeEntryTypes AnalysisCodeEntryType => Mapping?.EntryType ?? AnalysisCodeEntryTypes.Text;

        [JsonIgnore]
        public string Label => Mapping?.Label ?? $"Analysis Code {Index}";

        [JsonIgnore]
        public IList<string> PossibleValues => Mapping?.PossibleValues ?? new List<string>();
    }

    /// <summary>
    /// An analysis code of a case.
    /// </summary>
    public class CaseAnalysisCode : AnalysisCode<Case.CaseAnalysisCodeMapping>
    {
        public CaseAnalysisCode()
        {
        }

        public CaseAnalysisCode(int index, string value) : base(index, value)
        {
        }
    }

    /// <summary>
    /// Turns the analysis field values of a record, in field order, into analysis code objects
    /// numbered from 1.
    /// </summary>
    public class AnalysisCodeConverter
    {
        private readonly List<string> _values;

        public AnalysisCodeConverter(IEnumerable<string> values)
        {
            _values = values?.ToList() ?? new List<string>();
        }

        public AnalysisCodeConverter(params string[] values) : this((IEnumerable<string>)values)
        {
        }

        public List<T> Convert<T>(Func<int, string, T> create)
        {
            return _values.Select((value, i) => create(i + 1, value)).ToList();
        }
    }
}
