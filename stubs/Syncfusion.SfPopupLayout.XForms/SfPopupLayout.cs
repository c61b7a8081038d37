// Stand-in for Syncfusion's SfPopupLayout (Syncfusion.SfPopupLayout.XForms, not served here): a
// layout that shows its Content and, while IsOpen, its PopupView over it. Show() and Dismiss()
// open and close it, as does IsOpen (two-way, so a popup closed at the console clears the bound
// value). On opening, the popup's content is made from PopupView.ContentTemplate and takes the
// layout's binding context; then Opened is raised.
// For the console platform: while IsOpen, PopupView (header, Content, footer) is on top; its
// accept and close buttons call Dismiss().
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AnimationMode
    {
        None,
    }

    public class PopupLayoutEventArgs : EventArgs
    {
    }

    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty PopupViewProperty =
            BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout), null,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnPopupViewChanged((PopupView)o, (PopupView)n),
                defaultValueCreator: b => ((SfPopupLayout)b).Adopt(new PopupView()));

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnIsOpenChanged((bool)n));

        private static readonly List<SfPopupLayout> _openLayouts = new List<SfPopupLayout>();

        public event EventHandler<PopupLayoutEventArgs> Opened;

        /// <summary>The popup layouts open now, oldest first: what the console platform shows on top of the page.</summary>
        public static IReadOnlyList<SfPopupLayout> OpenLayouts
        {
            get { lock (_openLayouts) return _openLayouts.ToArray(); }
        }

        public PopupView PopupView
        {
            get => (PopupView)GetValue(PopupViewProperty);
            set => SetValue(PopupViewProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public void Show()
        {
            IsOpen = true;
        }

        /// <summary>Opens the popup. fullScreen (cover the screen rather than sit centred) makes no difference to what the console shows.</summary>
        public void Show(bool fullScreen)
        {
            IsOpen = true;
        }

        public void Dismiss()
        {
            IsOpen = false;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var popupView = PopupView;
            if (popupView != null)
                SetInheritedBindingContext(popupView, BindingContext);
        }

        private PopupView Adopt(PopupView popupView)
        {
            popupView.Parent = this;
            SetInheritedBindingContext(popupView, BindingContext);
            return popupView;
        }

        private void OnPopupViewChanged(PopupView oldView, PopupView newView)
        {
            if (oldView != null && oldView.Parent == this)
                oldView.Parent = null;
            if (newView != null)
                Adopt(newView);
        }

        private void OnIsOpenChanged(bool isOpen)
        {
            lock (_openLayouts)
            {
                _openLayouts.Remove(this);
                if (isOpen)
                    _openLayouts.Add(this);
            }
            if (!isOpen)
                return;
            PopupView.CreateContent();
            Opened?.Invoke(this, new PopupLayoutEventArgs());
        }
    }
}
