using System;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Parameterless version of RelayCommand&lt;Object&gt;; the command parameter is ignored.
    /// </summary>
    public class RelayCommand : RelayCommand<Object>
    {
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
            : base((param) =>
            {
                // A null execute action makes the command do nothing.
                if (execute != null)
                    execute();
            },
                (param) => canExecute == null || canExecute()
                )
        {
        }
    }

}
