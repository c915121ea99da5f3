using System;
using System.Windows.Input;

namespace AutoLoL.Commands
{
    /// <summary>
    /// A command that runs an action with the command parameter; it can always run.
    /// </summary>
    public class RelayCommandWithParam : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommandWithParam(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
