/*
 * Implements WPF commands that call supplied delegates. The parameterless form wraps its actions
 * into RelayCommand<Object> lambdas that ignore the command parameter. CanExecuteChanged forwards
 * its handlers to CommandManager.RequerySuggested, so WPF asks CanExecute again on its own requery
 * events.
 */
using System;
using System.Windows.Input;

namespace TelleBex.Helpers
{
    public class RelayCommand : RelayCommand<Object>
    {
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
            : base((param) =>
            {
                // A null execute action makes the command do nothing instead of throwing.
                if (execute != null)
                    execute();
            },
                (param) => canExecute == null || canExecute()
                )
        {
        }
    }

    /// <summary>
    /// Runs the given action with the command parameter; canExecute defaults to always true.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// A parameter that is not a T, null included, is replaced by default(T). For example,
        /// RelayCommand&lt;int&gt; passed the string "5" receives 0.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter is T value ? value : default);

        public void Execute(object parameter) => _execute?.Invoke(parameter is T value ? value : default);
    }
}
