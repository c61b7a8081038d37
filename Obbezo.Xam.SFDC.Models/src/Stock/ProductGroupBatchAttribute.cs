/*
 * A product group's batch attribute, read from short JSON keys, that can be compared by title and
 * searched by title. As an IEqualityComparer it treats two attributes as equal when their titles
 * match, whatever their IDs or groups. Through ISearchable it provides a filter that matches when
 * the filter text occurs anywhere in the title, ignoring case. Fody's PropertyChanged weaving adds
 * change notification.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PropertyChanged;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.Stock
{
    [AddINotifyPropertyChangedInterface]

    public class ProductGroupBatchAttribute : ISearchable<ProductGroupBatchAttribute>, IEqualityComparer<ProductGroupBatchAttribute>
    {
        [JsonProperty("pgba")]
        public long ProductGroupBatchAttributeID { get; set; }

        [JsonProperty("pgid")]
        public long ProductGroupID { get; set; }

        [JsonProperty("t")]
        public string Title { get; set; }

        [JsonProperty("dv")]
        public string DefaultValue { get; set; }

        [JsonProperty("ic")]
        public bool IsCompulsory { get; set; }

        [JsonProperty("iiu")]
        public bool IsInUse { get; set; }

        /// <summary>
        /// Uses an ordinal, case-sensitive title comparison; a null argument throws, and two null
        /// titles count as equal.
        /// </summary>
        public bool Equals(ProductGroupBatchAttribute x, ProductGroupBatchAttribute y)
        {
            return x.Title == y.Title;
        }

        /// <summary>
        /// Hashes the title alone to agree with Equals, so a null Title throws here.
        /// </summary>
        public int GetHashCode(ProductGroupBatchAttribute obj)
        {
            return obj.Title.GetHashCode();
        }


        [JsonIgnore]
        public string CompulsoryText
        {
            get
            {
                if (!IsCompulsory)
                {
                    return "";
                }
                else
                {
                    return "Compulsory";
                }
            }
        }

        /// <summary>
        /// Implemented explicitly, so it can only be reached through an ISearchable reference.
        /// </summary>
        [JsonIgnore]
        Func<ProductGroupBatchAttribute, string, bool> ISearchable<ProductGroupBatchAttribute>.SearchFunction
        {
            get
            {
                return _searchFunction;
            }
        }

        /// <summary>
        /// A case-insensitive substring test: "lot" matches "Batch Lot No", and an empty filter
        /// matches every title.
        /// </summary>
        [JsonIgnore]
        private Func<ProductGroupBatchAttribute, string, bool> _searchFunction
            = (item, filter) => item.Title.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
