/*
 * Wraps the bound command so that taps closer together than TapInterval run it only once. The
 * button's own Command is an inner Command whose execute and can-execute delegates forward to the
 * command stored in the new CommandProperty. Changing that property moves the CanExecuteChanged
 * subscription to the new command. Changing either property re-queries the inner command, so the
 * button's enabled state follows the bound command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Button that stops repeated taps: a tap that comes within TapInterval of the one that ran
    /// its command is dropped, so a double tap submits once. The bound Command is held in this
    /// class's own CommandProperty and run through the button's inner command.
    /// </summary>
    public class StopTapButton : Button
    {
        public static readonly TimeSpan TapInterval = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Hides Button.CommandProperty, so XAML bindings to Command land here and never replace
        /// the inner command set in the constructor.
        /// </summary>
        public static new readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(StopTapButton), null, propertyChanged: CommandChanged);

        public static new readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(StopTapButton), null, propertyChanged: (b, o, n) => (b as StopTapButton).RaiseCanExecuteChanged());

        private readonly Command _innerCommand;
        /// <summary>
        /// MinValue makes the very first tap pass the interval check.
        /// </summary>
        private DateTime _lastTap = DateTime.MinValue;

        public StopTapButton()
        {
            _innerCommand = new Command(ExecuteOnce, CanExecuteCommand);
            base.Command = _innerCommand;
        }

        public new ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public new object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private void ExecuteOnce()
        {
            var now = DateTime.UtcNow;
            // Example: taps at 0 ms and 200 ms; the second is under 300 ms after the first and
            // returns without moving _lastTap, so a tap at 350 ms still runs, being 350 ms after
            // the last executed tap.
            if (now - _lastTap < TapInterval)
                return;

            _lastTap = now;
            var command = Command;
            // CanExecute is asked again at tap time with the current parameter, so a command that
            // turned false since the last refresh is not run.
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }

        private bool CanExecuteCommand()
        {
            // With no bound command the inner command reports executable, so the button stays
            // enabled.
            return Command?.CanExecute(CommandParameter) ?? true;
        }

        private void RaiseCanExecuteChanged()
        {
            _innerCommand.ChangeCanExecute();
        }

        static void CommandChanged(BindableObject bindable, object oldVal, object newVal)
        {
            var button = bindable as StopTapButton;
            // Unhooking the old command stops a replaced command from still refreshing this
            // button.
            if (oldVal is ICommand oldCommand)
                oldCommand.CanExecuteChanged -= button.Command_CanExecuteChanged;
            if (newVal is ICommand newCommand)
                newCommand.CanExecuteChanged += button.Command_CanExecuteChanged;
            button.RaiseCanExecuteChanged();
        }

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            RaiseCanExecuteChanged();
        }
    }
}
