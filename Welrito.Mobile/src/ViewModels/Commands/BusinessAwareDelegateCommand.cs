using System.ComponentModel;
using System.Windows.Input;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.ViewModels.Commands
{
    /// <summary>
    /// Runs its action with the view model marked busy, never twice at once; each run is tracked
    /// under the command name, and a failure is shown as the general error.
    /// </summary>
    public class BusinessAwareDelegateCommand : ICommand
    {
        private readonly IHasUiHandlers _handlers;
        private readonly string _commandName;
        private readonly Func<Task> _executeAsync;
        private readonly Func<bool> _canExecute;
        private bool _isExecuting;

        public event EventHandler CanExecuteChanged;

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Func<Task> executeAsync)
        {
            _handlers = handlers;
            _commandName = commandName;
            _executeAsync = executeAsync;
            if (handlers is INotifyPropertyChanged viewModel)
            {
                viewModel.PropertyChanged += (sender, e) =>
                {
                    if (_canExecute != null)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
        }

        /// <summary>
        /// Also runs only while canExecute answers true, asked again whenever the view model's
        /// state (busy, score sheet, ...) changes.
        /// </summary>
        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Func<Task> executeAsync, Func<bool> canExecute)
            : this(handlers, commandName, executeAsync)
        {
            _canExecute = canExecute;
        }

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Action execute)
            : this(handlers, commandName, () =>
            {
                execute();
                return Task.CompletedTask;
            })
        {
        }

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Action execute, Func<bool> canExecute)
            : this(handlers, commandName, execute)
        {
            _canExecute = canExecute;
        }

        /// <summary>
        /// Not while this command runs; the view model's busy state does not block it, since a
        /// command may run another from its action (Next finishing an explanation runs Finished).
        /// </summary>
        public bool CanExecute(object parameter) => !_isExecuting && (_canExecute?.Invoke() ?? true);

        public async void Execute(object parameter)
        {
            await ExecuteAsync().ConfigureAwait(false);
        }

        public async Task ExecuteAsync()
        {
            if (!CanExecute(null))
            {
                return;
            }

            _isExecuting = true;
            _handlers.IsBusy = true;
            RaiseCanExecuteChanged();
            try
            {
                _handlers.BehaviorTracker.LogEvent(_commandName);
                await _executeAsync().ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // a cancelled run is no error
            }
            catch (Exception e)
            {
                _handlers.HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"{_commandName} failed", e);
            }
            finally
            {
                _handlers.IsBusy = false;
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }
    }

    /// <summary>
    /// BusinessAwareDelegateCommand with a parameter of type T.
    /// </summary>
    public class BusinessAwareDelegateCommand<T> : ICommand
    {
        private readonly BusinessAwareDelegateCommand _command;
        private T _parameter;

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Func<T, Task> executeAsync)
        {
            _command = new BusinessAwareDelegateCommand(handlers, commandName, () => executeAsync(_parameter));
        }

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Action<T> execute)
        {
            _command = new BusinessAwareDelegateCommand(handlers, commandName, () => execute(_parameter));
        }

        public bool CanExecute(object parameter) => _command.CanExecute(parameter);

        public void Execute(object parameter)
        {
            _parameter = parameter is T value ? value : default;
            _command.Execute(parameter);
        }

        /// <summary>
        /// Runs the command with the parameter and completes when the run has finished.
        /// </summary>
        public Task ExecuteAsync(T parameter)
        {
            _parameter = parameter;
            return _command.ExecuteAsync();
        }
    }
}
