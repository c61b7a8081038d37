using MvvmHelpers;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// An entry of a menu: its title and icon, the page it opens, and the state shown beside it
    /// (an icon on the right and a count), which the menu updates while it is open.
    /// </summary>
    public class SiMenuItem : ObservableObject
    {
        private string _title;
        private string _icon;
        private string _rightIcon;
        private Color _rightIconColor = Color.Default;
        private bool _isEnabled = true;
        private int _number;

        public MenuType MenuType { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string RightIcon
        {
            get => _rightIcon;
            set => SetProperty(ref _rightIcon, value);
        }

        public Color RightIconColor
        {
            get => _rightIconColor;
            set => SetProperty(ref _rightIconColor, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// A count shown beside the entry, such as unread notes; 0 shows none.
        /// </summary>
        public int Number
        {
            get => _number;
            set
            {
                if (SetProperty(ref _number, value))
                    OnPropertyChanged(nameof(HasNumber));
            }
        }

        public bool HasNumber => Number > 0;
    }
}
