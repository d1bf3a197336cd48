/*
 * An ICommand that runs a supplied action and can ask a predicate whether it may run.
 */
using System;
using System.Windows.Input;

namespace EvmeRa.WPF.ViewModel
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action<object> execute)
          : this((Func<object, bool>)null, execute)
        {
        }

        public DelegateCommand(Func<object, bool> canExecute, Action<object> execute)
        {
            // A null action throws at construction, so Execute can call it without a check.
            this._execute = execute != null ? execute : throw new ArgumentNullException(nameof(execute));
            this._canExecute = canExecute;
        }

        /// <summary>
        /// Forwarding to CommandManager.RequerySuggested lets WPF re-query CanExecute by itself, so
        /// the command never raises the event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// With no predicate the command is always executable.
        /// </summary>
        public bool CanExecute(object parameter) => this._canExecute == null || this._canExecute(parameter);

        public void Execute(object parameter) => this._execute(parameter);
    }
}
