/*
 * Lets the user tick several strings from a list, then writes the ticked strings back into the
 * caller's SelectedItems list when the popup disappears. Setting Items builds WrappedItems, a
 * parallel list of wrappers that each pair a string with an IsSelected flag that raises change
 * notifications. Setting SelectedItems then ticks each wrapper whose string it contains. Items
 * must be set before SelectedItems, because SetSelection walks WrappedItems, and the SelectedItems
 * list is cleared and refilled in place rather than replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    public partial class MultiPickerPopupPage : PopupPage
    {
        private IList<string> _items;
        private IList<string> _selectedItems;
        private IList<WrappedSelection> _wrappedItems;

        public MultiPickerPopupPage()
        {
            InitializeComponent();

            // Binding to itself lets the page's XAML bind straight to WrappedItems and
            // CloseCommand.
            BindingContext = this;
        }

        public ICommand CloseCommand
        {
            get
            {
                // Each read of the getter builds a new Command.
                return new Command(() =>
                {
                    Navigation.PopPopupAsync();
                });
            }
        }

        /// <summary>
        /// Gets or sets all items.
        /// </summary>
        public IList<string> Items
        {
            get
            {
                return _items;
            }
            set
            {
                if (Equals(_items, value))
                {
                    return;
                }

                _items = value;
                OnPropertyChanged(nameof(Items));

                // Every wrapper starts unselected, so assigning Items again drops earlier ticks
                // until SelectedItems is set again.
                WrappedItems = _items.Select(item => new WrappedSelection { Item = item, IsSelected = false }).ToList();
                // A null name signals that every property may have changed.
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Gets or sets selected items from all items.
        /// </summary>
        public IList<string> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                if (Equals(_selectedItems, value))
                {
                    return;
                }

                _selectedItems = value;
                OnPropertyChanged(nameof(SelectedItems));

                // With Items ["a","b","c"] and SelectedItems ["b"], only the "b" wrapper ends up
                // with IsSelected true.
                SetSelection(value);
            }
        }

        /// <summary>
        /// Gets the items with selected information.
        /// </summary>
        public IList<WrappedSelection> WrappedItems
        {
            get
            {
                return _wrappedItems;
            }
            set
            {
                if (Equals(_wrappedItems, value))
                {
                    return;
                }

                _wrappedItems = value;
                OnPropertyChanged(nameof(WrappedItems));

                OnPropertyChanged(null);
            }
        }

        protected override void OnDisappearing()
        {
            // This changes the list object the caller passed in, so the caller's own reference
            // holds the result; the list must be non-null and writable.
            _selectedItems.Clear();

            foreach (var item in GetSelection())
            {
                _selectedItems.Add(item);
            }

            base.OnDisappearing();
        }

        private IList<string> GetSelection()
        {
            // The result follows the order of Items, not the order of the list first passed as
            // SelectedItems.
            return WrappedItems.Where(item => item.IsSelected).Select(wrappedItem => wrappedItem.Item).ToList();
        }

        private void SetSelection(IList<string> selectedItems)
        {
            foreach (var item in WrappedItems)
            {
                // Every wrapper is assigned, so strings missing from selectedItems are unticked.
                item.IsSelected = selectedItems.Contains(item.Item);
            }
        }

        public class WrappedSelection : INotifyPropertyChanged
        {
            private bool _isSelected;

            /// <summary>
            /// The empty default handler lets IsSelected raise the event without a null check.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged = (sender, args) => { };

            /// <summary>
            /// Gets or sets the single Item.
            /// </summary>
            public string Item { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:WrappedSelection"/> is selected.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    // The event fires only on a real change.
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                    }
                }
            }
        }
    }
}
