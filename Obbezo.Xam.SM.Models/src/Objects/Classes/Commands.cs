using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Objects.Classes
{
    /// <summary>
    /// A Command whose CanExecute is asked again whenever the given object raises
    /// PropertyChanged.
    /// </summary>
    public class RelayCommand : Command
    {
        public RelayCommand(Action<object> execute) : base(execute)
        { }

        public RelayCommand(Action execute) : this(o => execute())
        { }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute, INotifyPropertyChanged npc = null) : base(execute, canExecute)
        {
            if (npc != null)
            {
                npc.PropertyChanged += (a, c) => ChangeCanExecute();
            }
        }

        public RelayCommand(Action execute, Func<bool> canExecute, INotifyPropertyChanged npc = null) : this(o => execute(), o => canExecute(), npc)
        { }
    }

    /// <summary>
    /// Runs a command's work at most once at a time: while it runs, further taps are ignored, so
    /// a double tap cannot open a page twice or submit twice.
    /// </summary>
    public class NoOverlapCommand : ICommand
    {
        private readonly Func<object, Task> execute;
        private readonly Func<object, bool> canExecute;
        private int running;

        public NoOverlapCommand(ICommand command)
        {
            execute = o => { command.Execute(o); return Task.CompletedTask; };
            canExecute = command.CanExecute;
            command.CanExecuteChanged += (s, e) => CanExecuteChanged?.Invoke(this, e);
        }

        public NoOverlapCommand(Action execute) : this(o => { execute(); return Task.CompletedTask; })
        { }

        public NoOverlapCommand(Action<object> execute) : this(o => { execute(o); return Task.CompletedTask; })
        { }

        public NoOverlapCommand(Func<Task> execute) : this(o => execute())
        { }

        public NoOverlapCommand(Func<object, Task> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsRunning => Volatile.Read(ref running) == 1;

        public bool CanExecute(object parameter) => !IsRunning && (canExecute?.Invoke(parameter) ?? true);

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        /// <summary>
        /// Runs the work unless it is already running.
        /// </summary>
        public async Task ExecuteAsync(object parameter)
        {
            if (Interlocked.CompareExchange(ref running, 1, 0) != 0)
                return;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                await execute(parameter);
            }
            finally
            {
                Volatile.Write(ref running, 0);
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A short notice shown at the edge of the screen for a number of seconds.
    /// </summary>
    public class ToastRequest
    {
        public enum ToastType
        {
            Info,
            Success,
            Warning,
            Error
        }

        /// <summary>
        /// Standard durations, in seconds.
        /// </summary>
        public enum ToastLength
        {
            SuperShort = 1,
            Short = 2,
            Long = 4
        }

        public ToastRequest(ToastType type, string title, string description, int durationSeconds)
        {
            Type = type;
            Title = title;
            Description = description;
            DurationSeconds = durationSeconds;
        }

        public ToastRequest(ToastType type, string title, string description, ToastLength length)
            : this(type, title, description, (int)length)
        {
        }

        public ToastType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int DurationSeconds { get; set; }
    }
}
