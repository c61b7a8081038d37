// Stand-in for Syncfusion's PopupView and PopupStyle (Syncfusion.SfPopupLayout.XForms, not served
// here): the popup an SfPopupLayout shows, with an optional header (HeaderTitle), a body made from
// ContentTemplate (its Content once opened) and an optional footer with an accept button
// (AcceptButtonText).
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class PopupStyle : BindableObject
    {
        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(PopupStyle), Color.Default);

        public static readonly BindableProperty HeaderTextColorProperty =
            BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(PopupStyle), Color.Default);

        public static readonly BindableProperty HeaderFontAttributeProperty =
            BindableProperty.Create(nameof(HeaderFontAttribute), typeof(FontAttributes), typeof(PopupStyle), FontAttributes.None);

        public static readonly BindableProperty HeaderTextAlignmentProperty =
            BindableProperty.Create(nameof(HeaderTextAlignment), typeof(TextAlignment), typeof(PopupStyle), TextAlignment.Start);

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }

        public FontAttributes HeaderFontAttribute
        {
            get => (FontAttributes)GetValue(HeaderFontAttributeProperty);
            set => SetValue(HeaderFontAttributeProperty, value);
        }

        public TextAlignment HeaderTextAlignment
        {
            get => (TextAlignment)GetValue(HeaderTextAlignmentProperty);
            set => SetValue(HeaderTextAlignmentProperty, value);
        }
    }

    public class PopupView : ContentView
    {
        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView), null);

        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView), string.Empty);

        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(PopupView), true);

        public static readonly BindableProperty ShowFooterProperty =
            BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(PopupView), true);

        /// <summary>
        /// Stored only; this stub has no close button to tap, unlike Syncfusion, which shows one in
        /// the header that dismisses the popup.
        /// </summary>
        public static readonly BindableProperty ShowCloseButtonProperty =
            BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(PopupView), true);

        public static readonly BindableProperty AcceptButtonTextProperty =
            BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(PopupView), "ACCEPT");

        /// <summary>
        /// Stored only, like the PopupStyle colors, font and alignment; this stub neither animates
        /// nor draws the popup, unlike Syncfusion, which plays this animation when the popup opens
        /// and paints its header with PopupStyle.
        /// </summary>
        public static readonly BindableProperty AnimationModeProperty =
            BindableProperty.Create(nameof(AnimationMode), typeof(AnimationMode), typeof(PopupView), AnimationMode.None);

        public static readonly BindableProperty PopupStyleProperty =
            BindableProperty.Create(nameof(PopupStyle), typeof(PopupStyle), typeof(PopupView), null,
                defaultValueCreator: b => new PopupStyle());

        private DataTemplate _contentMadeFrom;

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public string HeaderTitle
        {
            get => (string)GetValue(HeaderTitleProperty);
            set => SetValue(HeaderTitleProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool)GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, value);
        }

        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }

        public string AcceptButtonText
        {
            get => (string)GetValue(AcceptButtonTextProperty);
            set => SetValue(AcceptButtonTextProperty, value);
        }

        public AnimationMode AnimationMode
        {
            get => (AnimationMode)GetValue(AnimationModeProperty);
            set => SetValue(AnimationModeProperty, value);
        }

        public PopupStyle PopupStyle
        {
            get => (PopupStyle)GetValue(PopupStyleProperty);
            set => SetValue(PopupStyleProperty, value);
        }

        /// <summary>Makes Content from ContentTemplate, once per template, so a reopened popup keeps its views.</summary>
        internal void CreateContent()
        {
            var template = ContentTemplate;
            if (template == null || template == _contentMadeFrom)
                return;
            var content = template.CreateContent();
            Content = content as View ?? (content as ViewCell)?.View;
            _contentMadeFrom = template;
        }
    }
}
