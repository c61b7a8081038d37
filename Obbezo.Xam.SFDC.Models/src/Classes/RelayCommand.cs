/*
 * Extends the Xamarin.Forms Command with constructors that take parameterless delegates, wrapping
 * them to ignore the command parameter. A given INotifyPropertyChanged source can drive
 * re-evaluation of CanExecute.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Classes
{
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
                // Any property change on npc, whatever its name, raises CanExecuteChanged. The
                // handler is never removed, so npc keeps a reference to this command.
                npc.PropertyChanged += (a,c) => ChangeCanExecute();
            }
        }
        public RelayCommand(Action execute, Func<bool> canExecute, INotifyPropertyChanged npc = null) : this(o => execute(), o => canExecute(), npc)
        { }
    }
}
