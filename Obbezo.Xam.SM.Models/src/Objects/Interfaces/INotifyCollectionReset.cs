/*
 * Combines collection-change and property-change notification with counts of all items and of
 * visible items.
 */
using System.Collections.Specialized;
using System.ComponentModel;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface INotifyCollectionReset : INotifyCollectionChanged, INotifyPropertyChanged
    {
        int AllItemsCount { get; }
        int VisibleItemsCount { get; }
    }
}
