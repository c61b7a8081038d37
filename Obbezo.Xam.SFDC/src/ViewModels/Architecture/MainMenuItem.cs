/*
 * Bindable menu entry holding a title, an icon, a command, an enabled state and three colours;
 * each setter raises a change notification only when the value differs from the stored one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MvvmHelpers;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    /// <summary>
    /// Preserve keeps every member from being removed by the Xamarin linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MainMenuItem : BaseViewModel, IMenuItem
    {        
        #region Properties
        Command _command = null;
        public Command Command
        {
            get => _command;
            set
            {
                if (Equals(_command, value))
                    return;

                _command = value;
                OnPropertyChanged();
            }
        }

        public Color ForegroundColor
        {
            get => _foregoroundColor;
            set
            {
                if (_foregoroundColor == value)
                    return;

                _foregoroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                if (_backgroundColor == value)
                    return;

                _backgroundColor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// These defaults hold until a setter runs: a white background and a grey foreground built
        /// from the hex value.
        /// </summary>
        Color _backgroundColor = Color.White;
        Color _foregoroundColor = Color.FromHex("#919191");

        Color? _iconColor = null;
        public Color? IconColor
        {
            get => _iconColor;
            set
            {
                // Compares nullable colours, so switching between null and a colour counts as a
                // change.
                if (IconColor == value)
                    return;

                _iconColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Title and Icon start empty rather than null, though the constructor can still set either
        /// to null.
        /// </summary>
        string _title = string.Empty;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, System.StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Enabled by default, and the constructor's isEnabled argument also defaults to true.
        /// </summary>
        bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value)
                    return;

                _isEnabled = value;
                OnPropertyChanged();
            }

        }

        string _icon = string.Empty;
        public string Icon
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value, System.StringComparison.Ordinal))
                    return;

                _icon = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// A null iconColour becomes Black, so IconColor is not null right after construction.
        /// Every argument goes through its property setter.
        /// </summary>
        public MainMenuItem(string title, Command command = null, string icon = "", bool isEnabled = true, Color? iconColour = null)
        {
            Title = title;
            Command = command;
            Icon = icon;
            IsEnabled = isEnabled;
            IconColor = iconColour ?? Color.Black;
        }
    }
}
