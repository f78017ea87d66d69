using System.Windows.Input;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.ViewModels.Commands
{
    /// <summary>
    /// Runs its action with the view model marked busy, never twice at once and never while the
    /// view model is busy otherwise; each run is tracked under the command name, and a failure is
    /// shown as the general error.
    /// </summary>
    public class BusinessAwareDelegateCommand : ICommand
    {
        private readonly IHasUiHandlers _handlers;
        private readonly string _commandName;
        private readonly Func<Task> _executeAsync;
        private bool _isExecuting;

        public event EventHandler CanExecuteChanged;

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Func<Task> executeAsync)
        {
            _handlers = handlers;
            _commandName = commandName;
            _executeAsync = executeAsync;
        }

        public BusinessAwareDelegateCommand(IHasUiHandlers handlers, string commandName, Action execute)
            : this(handlers, commandName, () =>
            {
                execute();
                return Task.CompletedTask;
            })
        {
        }

        public bool CanExecute(object parameter) => !_isExecuting && !_handlers.IsBusy;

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
    }
}
