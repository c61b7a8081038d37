/*
 * Combines collection-change and property-change notification with two counts, one for all items
 * and one for visible items.
 */
using System.Collections.Specialized;
using System.ComponentModel;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface INotifyCollectionReset : INotifyCollectionChanged, INotifyPropertyChanged
    {
        int AllItemsCount { get; }
        int VisibleItemsCount { get; }
    }
}
