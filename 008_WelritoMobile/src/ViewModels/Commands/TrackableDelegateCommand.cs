using System.Windows.Input;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.ViewModels.Commands
{
    /// <summary>
    /// Runs its action at once, tracking each run under the command name.
    /// </summary>
    public class TrackableDelegateCommand<T> : ICommand
    {
        private readonly IHasTracking _tracking;
        private readonly string _commandName;
        private readonly Action<T> _execute;

        public event EventHandler CanExecuteChanged;

        public TrackableDelegateCommand(IHasTracking tracking, string commandName, Action<T> execute)
        {
            _tracking = tracking;
            _commandName = commandName;
            _execute = execute;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            _tracking.BehaviorTracker.LogEvent(_commandName);
            _execute(parameter is T value ? value : default);
        }
    }
}
