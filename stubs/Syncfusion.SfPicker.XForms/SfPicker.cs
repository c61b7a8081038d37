// Stand-in for Syncfusion's SfPicker (Syncfusion.SfPicker.XForms, not served here): a picker of
// one or more columns. ItemsSource holds the items, or one collection per column;
// SelectedItem holds the choice (for several columns, one entry per column) and is two-way;
// each change of it raises SelectionChanged. The footer's OK and Cancel buttons raise
// OkButtonClicked and CancelButtonClicked.
// For the console platform: choosing is setting SelectedItem; RaiseOkButtonClicked() and
// RaiseCancelButtonClicked() are taps on the footer buttons.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs()));

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SfPicker), string.Empty);

        /// <summary>A column title, or a collection of one title per column.</summary>
        public static readonly BindableProperty ColumnHeaderTextProperty =
            BindableProperty.Create(nameof(ColumnHeaderText), typeof(object), typeof(SfPicker), null);

        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfPicker), true);

        public static readonly BindableProperty ShowColumnHeaderProperty =
            BindableProperty.Create(nameof(ShowColumnHeader), typeof(bool), typeof(SfPicker), false);

        public static readonly BindableProperty ShowFooterProperty =
            BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPicker), false);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        public event EventHandler<SelectionChangedEventArgs> CancelButtonClicked;

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public object ColumnHeaderText
        {
            get => GetValue(ColumnHeaderTextProperty);
            set => SetValue(ColumnHeaderTextProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool ShowColumnHeader
        {
            get => (bool)GetValue(ShowColumnHeaderProperty);
            set => SetValue(ShowColumnHeaderProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool)GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, value);
        }

        public void RaiseOkButtonClicked()
        {
            OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs());
        }

        public void RaiseCancelButtonClicked()
        {
            CancelButtonClicked?.Invoke(this, new SelectionChangedEventArgs());
        }
    }
}
