/*
 * Extends the Xamarin.Forms Command so that a synchronous action or an asynchronous task runs only
 * while the owner's IsBusy flag is false. The flag is set to true for the duration and reset in a
 * finally block. Exceptions from the action, the task, a canExecute delegate or the event
 * subscription are caught and passed to the owner's HandleError. Each constructor subscribes to
 * the owner's PropertyChanged so that an IsBusy change re-queries CanExecute, which disables bound
 * controls while work runs.
 */
using System;
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Obsolete
{
	public class BusinessAwareCommand : Command
	{
		private readonly IHasUiHandlers _hasUiHandlers;

		public BusinessAwareCommand(IHasUiHandlers hasUiHandlers, Action execute) : base(() =>
			{
				SecureExecuteIfNotBusy(hasUiHandlers, execute);
			},
			() => !hasUiHandlers.IsBusy)
		{
			_hasUiHandlers = hasUiHandlers;
			SecureChangeCanExecuteWhenPropertyChanged(hasUiHandlers, nameof(IHasUiHandlers.IsBusy));
		}

		public BusinessAwareCommand(IHasUiHandlers hasUiHandlers, Func<System.Threading.Tasks.Task> task) : base(async () =>
			{
				await SecureExecuteIfNotBusyAsync(hasUiHandlers, task);
			},
			() => !hasUiHandlers.IsBusy)
		{
			_hasUiHandlers = hasUiHandlers;
			SecureChangeCanExecuteWhenPropertyChanged(hasUiHandlers, nameof(IHasUiHandlers.IsBusy));
		}

		public BusinessAwareCommand(IHasUiHandlers hasUiHandlers, Action execute, Func<bool> canExecute) : base(() =>
			{
				// The predicate is checked again when the command runs, because Execute can be
				// called without a prior CanExecute check.
				if(SecureCanExecute(hasUiHandlers, canExecute))
				{
					SecureExecuteIfNotBusy(hasUiHandlers, execute);
				}
			},
			() =>
			{
				// The && short-circuits, so canExecute is not called while the owner is busy.
				return SecureCanExecute(hasUiHandlers, () => !hasUiHandlers.IsBusy && canExecute());
			})
		{
			_hasUiHandlers = hasUiHandlers;
			SecureChangeCanExecuteWhenPropertyChanged(hasUiHandlers, nameof(IHasUiHandlers.IsBusy));
		}

		public BusinessAwareCommand(IHasUiHandlers hasUiHandlers, Func<System.Threading.Tasks.Task> task, Func<bool> canExecute) : base(async () =>
			{
				if(SecureCanExecute(hasUiHandlers, canExecute))
				{
					await SecureExecuteIfNotBusyAsync(hasUiHandlers, task);
				}
			},
			() =>
			{
				return SecureCanExecute(hasUiHandlers, () => !hasUiHandlers.IsBusy && canExecute());
			})
		{
			_hasUiHandlers = hasUiHandlers;
			SecureChangeCanExecuteWhenPropertyChanged(hasUiHandlers, nameof(IHasUiHandlers.IsBusy));
		}

		private void SecureChangeCanExecuteWhenPropertyChanged(IHasUiHandlers notifyPropertyChanged, string propertyName)
        {
            try
            {
				// Through this handler the owner's event keeps a reference to the command.
				notifyPropertyChanged.PropertyChanged += (sender, args) =>
				{
					if(args.PropertyName == propertyName)
					{
						ChangeCanExecute();
					}
				};
            }
            catch(Exception ex)
            {
                ErrorOccured(notifyPropertyChanged, ex);
            }
        }

		private static void SecureExecuteIfNotBusy(IHasUiHandlers hasUiHandlers, Action execute)
        {
            try
            {
				// Checking again at run time skips a second tap that arrives before the bound
				// control has refreshed its enabled state.
				if(!hasUiHandlers.IsBusy)
				{
					hasUiHandlers.IsBusy = true;
					try
					{
						execute();
					}
					finally
					{
						// The flag is reset even when execute throws, and the exception then
						// reaches the outer catch.
						hasUiHandlers.IsBusy = false;
					}
				}
            }
            catch(Exception ex)
            {
                ErrorOccured(hasUiHandlers, ex);
            }
        }

		private static async System.Threading.Tasks.Task SecureExecuteIfNotBusyAsync(IHasUiHandlers hasUiHandlers, Func<System.Threading.Tasks.Task> task)
		{
			try
			{
				if (!hasUiHandlers.IsBusy)
				{
					hasUiHandlers.IsBusy = true;
					try
					{
						// IsBusy stays true across the await, so another invocation during the
						// task is skipped.
						await task();
					}
					finally
					{
						hasUiHandlers.IsBusy = false;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorOccured(hasUiHandlers, ex);
			}
		}

		private static bool SecureCanExecute(IHasUiHandlers hasUiHandlers, Func<bool> action)
		{
			try
			{
				return action();
			}
			catch (Exception ex)
			{
				ErrorOccured(hasUiHandlers, ex);
				// A predicate that throws disables the command instead of propagating.
				return false;
			}
		}

        private static void ErrorOccured(IHasUiHandlers hasUiHandlers, Exception cause)
        {
			hasUiHandlers.HandleError("Something went wrong", "ExecuteIfNotBusyAsync failed", cause, (Action)null);
        }
	}
}
