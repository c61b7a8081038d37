/*
 * Menu contract with a title, an icon, and an ObservableCollection of IMenuItem entries, which
 * raises change notifications when items are added or removed.
 */
using System.Collections.ObjectModel;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public interface IMenu
    {
        string Title { get; }

        string Icon { get; }

        ObservableCollection<IMenuItem> MenuItems { get; }
    }
}
