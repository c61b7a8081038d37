using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Base of the app's content pages. Pages that lay out differently by size override
    /// OnSizeChanged, which runs on every SizeChanged of the page.
    /// </summary>
    public class SMContentPage : ContentPage
    {
        /// <summary>
        /// Shared by every page: while IsLocked is true, controls bound to it (such as the sync
        /// page's Upload button) are disabled.
        /// </summary>
        public static PageLock Lock { get; } = new PageLock();

        public SMContentPage()
        {
            SizeChanged += OnSizeChanged;
        }

        protected virtual void OnSizeChanged(object sender, EventArgs e)
        {
        }

        public class PageLock : INotifyPropertyChanged
        {
            private bool _isLocked;

            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsLocked
            {
                get { return _isLocked; }
                set
                {
                    if (_isLocked == value)
                        return;

                    _isLocked = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLocked)));
                }
            }
        }
    }
}
