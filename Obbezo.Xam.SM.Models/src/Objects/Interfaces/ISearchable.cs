/*
 * Exposes a function taking an item of type T and a search string and returning a bool.
 */
using System;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface ISearchable<T>
    {
        Func<T, string, bool> SearchFunction { get; }
    }
}
