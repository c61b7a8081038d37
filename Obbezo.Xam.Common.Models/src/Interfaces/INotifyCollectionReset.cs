using System.Collections.Specialized;
using System.ComponentModel;

namespace Obbezo.Xam.Common.Models.Interfaces
{
    /// <summary>
    /// Raised by a filterable collection; lets views compare the total count with the filtered count.
    /// </summary>
    public interface INotifyCollectionReset : INotifyCollectionChanged, INotifyPropertyChanged
    {
        int AllItemsCount { get; }
        int VisibleItemsCount { get; }
    }
}
