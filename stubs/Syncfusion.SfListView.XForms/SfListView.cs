// Stand-in for Syncfusion's SfListView (Syncfusion.SfListView.XForms, not served here): a list of
// rows, one per item of ItemsSource that its DataSource lets through (filtered and sorted), each
// drawn with ItemTemplate. A tap on a row raises ItemTapped and then, by SelectionMode, changes
// the selection (SelectedItem, SelectedItems) and raises SelectionChanged.
// For the console platform: DataSource.DisplayItems are the rows in order; RaiseItemTapped(item)
// is a tap on the row of that item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode
    {
        /// <summary>Every row is ItemSize high.</summary>
        None,
        Height,
        DynamicHeight,
    }

    public enum SelectionMode
    {
        None,
        Single,
        Multiple,
    }

    public class ItemTappedEventArgs : EventArgs
    {
        internal ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        /// <summary>The item of the tapped row.</summary>
        public object ItemData { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        internal ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class SfListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).DataSource.Source = n as IEnumerable);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView), null,
                defaultValueCreator: b => new ObservableCollection<object>());

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), new Thickness(0));

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        /// <summary>How rows are arranged; null lays them out one per line.</summary>
        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        private bool _changingSelection;

        public SfListView()
        {
            DataSource = new Syncfusion.DataSource.DataSource();
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public Syncfusion.DataSource.DataSource DataSource { get; }

        /// <summary>The item of the row tapped last.</summary>
        public object CurrentItem { get; private set; }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>The selected item; with several selected, the one selected last.</summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems
        {
            get => (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public LayoutBase LayoutManager
        {
            get => (LayoutBase)GetValue(LayoutManagerProperty);
            set => SetValue(LayoutManagerProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        /// <summary>
        /// A tap on the row of item. It becomes CurrentItem and ItemTapped is raised. Then, in
        /// Single mode, item becomes the only selected item; in Multiple mode a tap selects an
        /// unselected item and deselects a selected one; in None mode the selection stays.
        /// SelectionChanged is raised when the selection changed.
        /// </summary>
        public void RaiseItemTapped(object item)
        {
            CurrentItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));

            var added = new List<object>();
            var removed = new List<object>();
            var selected = SelectedItems;
            switch (SelectionMode)
            {
                case SelectionMode.None:
                    return;
                case SelectionMode.Single:
                    if (selected.Count == 1 && Equals(selected[0], item))
                        return;
                    removed.AddRange(selected);
                    added.Add(item);
                    break;
                case SelectionMode.Multiple:
                    if (selected.Contains(item))
                        removed.Add(item);
                    else
                        added.Add(item);
                    break;
            }

            _changingSelection = true;
            try
            {
                foreach (var old in removed)
                    selected.Remove(old);
                foreach (var @new in added)
                    selected.Add(@new);
                SelectedItem = selected.LastOrDefault();
            }
            finally
            {
                _changingSelection = false;
            }
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(added, removed));
        }

        private void OnSelectedItemChanged(object item)
        {
            // Set from outside (code or binding): that item alone is selected, or none for null.
            if (_changingSelection)
                return;
            var selected = SelectedItems;
            selected.Clear();
            if (item != null)
                selected.Add(item);
        }
    }
}
