// Stand-in for Syncfusion's SfComboBox (Syncfusion.SfComboBox.XForms, not served here): a box
// that holds the items of DataSource and one chosen item. Whenever SelectedItem changes, by the
// user, by code or through its binding, SelectionChanged is raised and, in single mode, Text
// becomes the item's display text (DisplayMemberPath; empty for none). In editable single mode,
// typed text that is empty clears the selection, and text equal to an item's display text chooses
// that item.
// For the console platform: choosing an item is setting SelectedItem; typing is setting Text.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum SuggestionMode
    {
        StartsWith,
        Contains,
    }

    public enum MultiSelectMode
    {
        /// <summary>One item is chosen at a time.</summary>
        None,
        Token,
    }

    public enum TextHighlightMode
    {
        FirstOccurrence,
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        internal SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>The newly chosen item, or an empty string when the selection was cleared.</summary>
        public object Value { get; }
    }

    /// <summary>How chosen items look in token mode.</summary>
    public class TokenSettings : BindableObject
    {
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TokenSettings), 14d);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(TokenSettings), 0d);

        public static readonly BindableProperty IsCloseButtonVisibleProperty =
            BindableProperty.Create(nameof(IsCloseButtonVisible), typeof(bool), typeof(TokenSettings), false);

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsCloseButtonVisible
        {
            get => (bool)GetValue(IsCloseButtonVisibleProperty);
            set => SetValue(IsCloseButtonVisibleProperty, value);
        }
    }

    public class SfComboBox : View
    {
        /// <summary>The items to choose from.</summary>
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged(o, n));

        /// <summary>The text in the box: the chosen item's display text, or what the user typed.</summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), string.Empty, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnTextChanged((string)n));

        /// <summary>The item property shown as its text; empty shows the item itself.</summary>
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null);

        /// <summary>
        /// Stored only; nothing in this stub reads it, so no selected value is taken from the
        /// chosen item, unlike Syncfusion, where it names the item property used as the selected
        /// value.
        /// </summary>
        public static readonly BindableProperty SelectedValuePathProperty =
            BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(SfComboBox), null);

        /// <summary>When true the user may type into the box.</summary>
        public static readonly BindableProperty IsEditableModeProperty =
            BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);

        /// <summary>
        /// Stored only; typed text in this stub never filters the drop-down or offers suggestions,
        /// and nothing reads SuggestionMode either, unlike Syncfusion, where AllowFiltering narrows
        /// the drop-down list to items matching the typed text.
        /// </summary>
        public static readonly BindableProperty AllowFilteringProperty =
            BindableProperty.Create(nameof(AllowFiltering), typeof(bool), typeof(SfComboBox), false);

        public static readonly BindableProperty SuggestionModeProperty =
            BindableProperty.Create(nameof(SuggestionMode), typeof(SuggestionMode), typeof(SfComboBox), SuggestionMode.StartsWith);

        public static readonly BindableProperty MultiSelectModeProperty =
            BindableProperty.Create(nameof(MultiSelectMode), typeof(MultiSelectMode), typeof(SfComboBox), MultiSelectMode.None);

        public static readonly BindableProperty IsSelectedItemsVisibleInDropDownProperty =
            BindableProperty.Create(nameof(IsSelectedItemsVisibleInDropDown), typeof(bool), typeof(SfComboBox), true);

        public static readonly BindableProperty ShowSuggestionsOnFocusProperty =
            BindableProperty.Create(nameof(ShowSuggestionsOnFocus), typeof(bool), typeof(SfComboBox), false);

        /// <summary>
        /// Stored only, like the watermark, border, color, font and drop-down size properties
        /// below; this stub draws nothing, unlike Syncfusion, which renders these in the box and
        /// its drop-down.
        /// </summary>
        public static readonly BindableProperty ShowClearButtonProperty =
            BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(SfComboBox), false);

        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfComboBox), true);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox), string.Empty);

        public static readonly BindableProperty WatermarkColorProperty =
            BindableProperty.Create(nameof(WatermarkColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(SfComboBox), 14d);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfComboBox), 14d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfComboBox), null);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty SelectedItemTextColorProperty =
            BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty HighlightedTextColorProperty =
            BindableProperty.Create(nameof(HighlightedTextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty HighlightedTextFontAttributesProperty =
            BindableProperty.Create(nameof(HighlightedTextFontAttributes), typeof(FontAttributes), typeof(SfComboBox), FontAttributes.None);

        public static readonly BindableProperty TextHighlightModeProperty =
            BindableProperty.Create(nameof(TextHighlightMode), typeof(TextHighlightMode), typeof(SfComboBox), TextHighlightMode.FirstOccurrence);

        public static readonly BindableProperty MaximumDropDownHeightProperty =
            BindableProperty.Create(nameof(MaximumDropDownHeight), typeof(double), typeof(SfComboBox), 400d);

        public static readonly BindableProperty DropDownItemHeightProperty =
            BindableProperty.Create(nameof(DropDownItemHeight), typeof(double), typeof(SfComboBox), 40d);

        public static readonly BindableProperty DropDownItemFontFamilyProperty =
            BindableProperty.Create(nameof(DropDownItemFontFamily), typeof(string), typeof(SfComboBox), null);

        public static readonly BindableProperty DropDownCornerRadiusProperty =
            BindableProperty.Create(nameof(DropDownCornerRadius), typeof(double), typeof(SfComboBox), 0d);

        /// <summary>
        /// Stored only; this stub builds no views from it, unlike Syncfusion, which draws each
        /// drop-down item with this template.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfComboBox), null);

        /// <summary>
        /// Stored only; token mode here shows no tokens and only stops Text from following
        /// SelectedItem, unlike Syncfusion, which shows each chosen item as a token styled by these
        /// settings.
        /// </summary>
        public static readonly BindableProperty TokenSettingsProperty =
            BindableProperty.Create(nameof(TokenSettings), typeof(TokenSettings), typeof(SfComboBox), null);

        private bool _syncing;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        public bool IsEditableMode
        {
            get => (bool)GetValue(IsEditableModeProperty);
            set => SetValue(IsEditableModeProperty, value);
        }

        public bool AllowFiltering
        {
            get => (bool)GetValue(AllowFilteringProperty);
            set => SetValue(AllowFilteringProperty, value);
        }

        public SuggestionMode SuggestionMode
        {
            get => (SuggestionMode)GetValue(SuggestionModeProperty);
            set => SetValue(SuggestionModeProperty, value);
        }

        public MultiSelectMode MultiSelectMode
        {
            get => (MultiSelectMode)GetValue(MultiSelectModeProperty);
            set => SetValue(MultiSelectModeProperty, value);
        }

        public bool IsSelectedItemsVisibleInDropDown
        {
            get => (bool)GetValue(IsSelectedItemsVisibleInDropDownProperty);
            set => SetValue(IsSelectedItemsVisibleInDropDownProperty, value);
        }

        public bool ShowSuggestionsOnFocus
        {
            get => (bool)GetValue(ShowSuggestionsOnFocusProperty);
            set => SetValue(ShowSuggestionsOnFocusProperty, value);
        }

        public bool ShowClearButton
        {
            get => (bool)GetValue(ShowClearButtonProperty);
            set => SetValue(ShowClearButtonProperty, value);
        }

        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public Color WatermarkColor
        {
            get => (Color)GetValue(WatermarkColorProperty);
            set => SetValue(WatermarkColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color SelectedItemTextColor
        {
            get => (Color)GetValue(SelectedItemTextColorProperty);
            set => SetValue(SelectedItemTextColorProperty, value);
        }

        public Color HighlightedTextColor
        {
            get => (Color)GetValue(HighlightedTextColorProperty);
            set => SetValue(HighlightedTextColorProperty, value);
        }

        public FontAttributes HighlightedTextFontAttributes
        {
            get => (FontAttributes)GetValue(HighlightedTextFontAttributesProperty);
            set => SetValue(HighlightedTextFontAttributesProperty, value);
        }

        public TextHighlightMode TextHighlightMode
        {
            get => (TextHighlightMode)GetValue(TextHighlightModeProperty);
            set => SetValue(TextHighlightModeProperty, value);
        }

        public double MaximumDropDownHeight
        {
            get => (double)GetValue(MaximumDropDownHeightProperty);
            set => SetValue(MaximumDropDownHeightProperty, value);
        }

        public double DropDownItemHeight
        {
            get => (double)GetValue(DropDownItemHeightProperty);
            set => SetValue(DropDownItemHeightProperty, value);
        }

        public string DropDownItemFontFamily
        {
            get => (string)GetValue(DropDownItemFontFamilyProperty);
            set => SetValue(DropDownItemFontFamilyProperty, value);
        }

        public double DropDownCornerRadius
        {
            get => (double)GetValue(DropDownCornerRadiusProperty);
            set => SetValue(DropDownCornerRadiusProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public TokenSettings TokenSettings
        {
            get => (TokenSettings)GetValue(TokenSettingsProperty);
            set => SetValue(TokenSettingsProperty, value);
        }

        /// <summary>The text shown for item: its DisplayMemberPath property, or the item itself.</summary>
        internal string GetDisplayText(object item)
        {
            if (item == null)
                return string.Empty;
            var path = DisplayMemberPath;
            if (!string.IsNullOrEmpty(path))
            {
                var property = item.GetType().GetRuntimeProperty(path);
                if (property != null)
                    return property.GetValue(item)?.ToString() ?? string.Empty;
            }
            return item.ToString();
        }

        private void OnSelectedItemChanged(object oldItem, object newItem)
        {
            if (!_syncing && MultiSelectMode == MultiSelectMode.None)
            {
                _syncing = true;
                try
                {
                    Text = GetDisplayText(newItem);
                }
                finally
                {
                    _syncing = false;
                }
            }
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(newItem ?? string.Empty));
        }

        private void OnTextChanged(string text)
        {
            if (_syncing || !IsEditableMode || MultiSelectMode != MultiSelectMode.None)
                return;
            object match = null;
            if (!string.IsNullOrEmpty(text))
            {
                match = DataSource?.Cast<object>().FirstOrDefault(item => GetDisplayText(item) == text);
                if (match == null)
                    return;
            }
            _syncing = true;
            try
            {
                SelectedItem = match;
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
