// Stand-in for Xamarin.CommunityToolkit.ObjectModel (not served): AsyncCommand, AsyncCommand<T> and
// ObservableRangeCollection<T> hand on to Refractored.MvvmHelpers' commands and collection.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>
    /// The toolkit's AsyncCommand has IsExecuting and AllowsMultipleExecutions properties, which
    /// this one lacks; a run in progress shows only through CanExecute, by way of RunGate.
    /// </summary>
    public class AsyncCommand : MvvmHelpers.Commands.AsyncCommand
    {
        /// <summary>With allowsMultipleExecutions false the command cannot execute while a run is going on.</summary>
        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(new RunGate(allowsMultipleExecutions), execute, canExecute, onException, continueOnCapturedContext)
        {
        }

        private AsyncCommand(RunGate gate, Func<Task> execute, Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext)
            : base(() => gate.RunAsync(execute), p => gate.CanRun && (canExecute?.Invoke(p) ?? true), onException, continueOnCapturedContext)
        {
            gate.Changed = RaiseCanExecuteChanged;
        }
    }

    public class AsyncCommand<T> : MvvmHelpers.Commands.AsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(new RunGate(allowsMultipleExecutions), execute, canExecute, onException, continueOnCapturedContext)
        {
        }

        private AsyncCommand(RunGate gate, Func<T, Task> execute, Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext)
            : base(p => gate.RunAsync(() => execute(p)), p => gate.CanRun && (canExecute?.Invoke(p) ?? true), onException, continueOnCapturedContext)
        {
            gate.Changed = RaiseCanExecuteChanged;
        }
    }

    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }

    /// <summary>Counts running executions for a command that allows only one at a time.</summary>
    internal class RunGate
    {
        private readonly bool _allowsMultipleExecutions;
        private int _running;

        public RunGate(bool allowsMultipleExecutions)
        {
            _allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public Action Changed { get; set; }

        public bool CanRun => _allowsMultipleExecutions || Volatile.Read(ref _running) == 0;

        public async Task RunAsync(Func<Task> execute)
        {
            if (_allowsMultipleExecutions)
            {
                await execute();
                return;
            }

            Interlocked.Increment(ref _running);
            Changed?.Invoke();
            try
            {
                await execute();
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                Changed?.Invoke();
            }
        }
    }
}
