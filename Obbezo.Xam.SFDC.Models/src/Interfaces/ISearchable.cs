/*
 * Exposes a predicate that tests an item of T against a search string.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface ISearchable<T>
    {
        Func<T, string, bool> SearchFunction { get; }
    }
}
