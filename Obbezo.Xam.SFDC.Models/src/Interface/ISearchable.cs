/*
 * Lets a type supply its own predicate for matching items against a string.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Interface
{
    public interface ISearchable<T>
    {
        /// <summary>
        /// The predicate takes an item first, then the string, and returns true when the item
        /// matches.
        /// </summary>
        Func<T, string, bool> SearchFunction { get; }
    }
}
