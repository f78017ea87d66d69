/*
 * Runs queued asynchronous actions one at a time on a background task, in the order they were
 * added. Actions can be added at any time and wait until StartProcessing launches a consumer loop,
 * which the lock limits to one per activation. StopProcessing cancels that loop's token, and a
 * later StartProcessing begins a new loop with a fresh token. Dispose stops processing and then
 * releases the collection.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using NLog;


namespace Welrito.Mobile.DeferredQueues
{
    public class DeferredActionQueue : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly string _actionType;
        /// <summary>
        /// Shared by the callers that add actions and by the consumer loop; BlockingCollection
        /// defaults to first-in, first-out order.
        /// </summary>
        private readonly BlockingCollection<Func<CancellationToken, Task>> _notificationProcessingActions = new BlockingCollection<Func<CancellationToken, Task>>();

        private readonly object _activationLock = new object();
        private CancellationTokenSource _notificationProcessingCancellationSource;
        private bool _isActive;

        public DeferredActionQueue( string actionType )
        {
            _actionType = actionType;
        }

        public void AddAction( Func<CancellationToken, Task> action )
        {
            _notificationProcessingActions.Add( action );
        }

        public void StartProcessing()
        {
            // Quick return without locking; the check is repeated inside the lock so two
            // simultaneous callers cannot both start a loop.
            if ( _isActive )
            {
                return;
            }

            lock ( _activationLock )
            {
                if ( _isActive )
                {
                    return;
                }

                _notificationProcessingCancellationSource = new CancellationTokenSource();
                _isActive = true;
                var cancellationToken = _notificationProcessingCancellationSource.Token;
                _ = Task.Run(
                    async () =>
                    {
                        // Waits for the next action and awaits each one before taking another, so
                        // actions never overlap.
                        foreach ( var processingAction in _notificationProcessingActions.GetConsumingEnumerable( cancellationToken ) )
                        {
                            try
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                await processingAction( cancellationToken ).ConfigureAwait( false );
                            }
                            catch ( OperationCanceledException )
                            {
                                // Cancellation ends the loop, and any actions not yet taken stay
                                // queued for a later start.
                                return;
                            }
                            catch ( Exception e )
                            {
                                // Other failures are logged so that one failing action does not
                                // stop the rest.
                                Logger.Error( e, "Error during processing of {0} action", _actionType );
                            }
                        }
                    }, cancellationToken );
            }
        }
        public void StopProcessing()
        {
            lock ( _activationLock )
            {
                // The null check covers a StopProcessing call made before any StartProcessing.
                _notificationProcessingCancellationSource?.Cancel();
                _isActive = false;
            }
        }

        public void Dispose()
        {
            StopProcessing();
            _notificationProcessingActions.Dispose();
        }
    }
}
