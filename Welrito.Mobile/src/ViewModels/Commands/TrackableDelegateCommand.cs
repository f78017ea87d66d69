/*
 * Wraps an action as a command that logs the command name to the behavior tracker and then runs
 * it. The generic class is always executable and passes on its parameter, while the non-generic
 * one builds on Prism's DelegateCommand and takes an optional canExecute.
 */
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

        /// <summary>
        /// The task is wrapped in an async lambda cast to Action&lt;T&gt;, so Execute returns as
        /// soon as the action first awaits, not when the task has completed.
        /// </summary>
        public TrackableDelegateCommand(IHasTracking tracking, string commandName, Func<T, Task> executeAsync)
            : this(tracking, commandName, (Action<T>)(async value => await executeAsync(value)))
        {
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            _tracking.BehaviorTracker.LogEvent(_commandName);
            // A parameter that is not a T, null included, reaches the action as default(T), for
            // example 0 for an int.
            _execute(parameter is T value ? value : default);
        }
    }
}

namespace Welrito.Mobile.ViewModels.Commands
{
    /// <summary>
    /// A delegate command that tracks each run under the command name before running its action.
    /// </summary>
    public class TrackableDelegateCommand : Prism.Commands.DelegateCommand
    {
        /// <summary>
        /// A null canExecute becomes one that always answers true. The event is logged before the
        /// action starts, so a run that later fails is still tracked.
        /// </summary>
        public TrackableDelegateCommand(IHasTracking tracking, string commandName, Func<Task> executeAsync, Func<bool> canExecute = null)
            : base(async () =>
            {
                tracking.BehaviorTracker.LogEvent(commandName);
                await executeAsync();
            }, canExecute ?? (() => true))
        {
        }

        public TrackableDelegateCommand(IHasTracking tracking, string commandName, Action execute, Func<bool> canExecute = null)
            : base(() =>
            {
                tracking.BehaviorTracker.LogEvent(commandName);
                execute();
            }, canExecute ?? (() => true))
        {
        }
    }
}
