using System;
using System.Threading;
using System.Threading.Tasks;
#nullable enable

namespace Welrito.Common {
    /**
	 * Variant of a <code>Mutex</code> for async methods.<br/>
	 * This mutex is like a semaphore with a permit value of 1.
	 */
    public sealed partial class AsyncMutex : SemaphoreSlim {

        /**
		 * Semantically equal to:<code>
		 * await toLock.WaitAsync(timeout);<br/>
		 * try {<br/>
		 * &nbsp;&nbsp;await toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The supplier that creates the <code>Task</code> that will be locked
		 * @param timeout The maximal time that should be waited to aquire the lock
		 * @param stayOnSameThread Should the execution always stay on the current thread?
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public async Task LockAsync(Func<Task> toLock, TimeSpan timeout, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            // The check runs before waiting, so a null argument never takes the lock.
            NotNullUtil.CheckNonNull(toLock);
            // WaitAsync with a timeout returns false instead of throwing, so the result must be
            // checked and turned into a TimeoutException. A cancelled token makes WaitAsync throw
            // OperationCanceledException before the lock is taken. With stayOnSameThread false,
            // the code after this await may run on any thread-pool thread instead of the captured
            // context.
            if (!await WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread)) {
                throw new TimeoutException($"timeout of {timeout} reached");
            }
            // The try begins only after the wait has succeeded. A timeout or a cancellation
            // therefore leaves the method without reaching the release.
            try {
                // The returned task is awaited inside the try, so the lock stays held until that
                // task completes, not just until it is created. If toLock throws before returning
                // a task, or the task faults, the finally block still releases.
                await toLock().ConfigureAwait(stayOnSameThread);
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * await toLock.WaitAsync();<br/>
		 * try {<br/>
		 * &nbsp;&nbsp;toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The action that should be locked
		 * @param stayOnSameThread Should the execution always stay on the current thread?
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public async Task LockAsync(Action toLock, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            NotNullUtil.CheckNonNull(toLock);
            // This wait has no time limit. It ends only when the lock is free or the token is
            // cancelled, and cancellation throws OperationCanceledException.
            await WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
            try {
                // The action runs synchronously while the lock is held, on whatever thread the
                // wait resumed on.
                toLock();
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * toLock.Wait();<br/>
		 * try {<br/>
		 * &nbsp;&nbsp;toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The action that should be locked
		 * @param timeout The maximal time that should be waited to aquire the lock
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public void Lock(Action toLock, TimeSpan timeout) {
            NotNullUtil.CheckNonNull(toLock);
            // This is a blocking wait on the calling thread, unlike the async overloads. False
            // means the timeout passed without taking the lock.
            if (!Wait(timeout)) {
                throw new TimeoutException($"timeout of {timeout} reached");
            }
            // This try is entered only when Wait returned true, so the release always matches an
            // acquired permit.
            try {
                toLock();
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * return await toLock();
		 * </code>
		 *
		 * @param toLock The supplier that creates a <code>Task</code> that should be locked
		 * @param stayOnSameThread Should the execution always stay on the current thread?
		 * @return The result of the Task given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public async Task<T> LockAsync<T>(Func<Task<T>> toLock, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            NotNullUtil.CheckNonNull(toLock);
            // Without a timeout, only the token can end this wait early.
            await WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
            try {
                // The awaited result is returned only after the task finishes. The release in the
                // finally block runs after that, so the value is produced while the lock is held.
                return await toLock().ConfigureAwait(stayOnSameThread);
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * if(!await toLock.WaitAsync(timeout)) {<br/>
		 * &nbsp;&nbsp;throw new TimeoutException();<br/>
		 * }<br/>
		 * try {<br/>
		 * &nbsp;&nbsp;return await toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The supplier that creates a <code>Task</code> that should be locked
		 * @param timeout The maximal time that should be waited to aquire the lock
		 * @param stayOnSameThread Should the execution always stay on the current thread?
		 * @return The result of the Task given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 * @throws TimeoutException if a timeout occured
		 */
        public async Task<T> LockAsync<T>(Func<Task<T>> toLock, TimeSpan timeout, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            NotNullUtil.CheckNonNull(toLock);
            // Same rules as the non-generic timed overload. A false result means neither
            // cancellation nor acquisition happened before the timeout.
            if (!await WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread)) {
                throw new TimeoutException($"timeout of {timeout} reached");
            }
            try {
                // The lock is held for the whole lifetime of the task, and any exception from it
                // reaches the caller after the release.
                return await toLock().ConfigureAwait(stayOnSameThread);
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * return toLock();
		 * </code>
		 *
		 * @param toLock The supplier that creates a value that should be locked
		 * @return The result of the Task given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public async Task<T> LockAsync<T>(Func<T> toLock, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            NotNullUtil.CheckNonNull(toLock);
            // Cancellation before acquisition throws, and toLock is then never called.
            await WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
            try {
                // The value is computed synchronously under the lock, then handed back through the
                // returned task.
                return toLock();
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * return toLock();
		 * </code>
		 *
		 * @param toLock The supplier that creates a value that shold be locked
		 * @return The result of the Func given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 */
        public T Lock<T>(Func<T> toLock) {
            NotNullUtil.CheckNonNull(toLock);
            try {
                Wait();
                return toLock();
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * if(!toLock.Wait(timeout)) {<br/>
		 * &nbsp;&nbsp;throw new TimeoutException();<br/>
		 * }
		 * try {<br/>
		 * &nbsp;&nbsp;return toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The supplier that creates a value that shold be locked
		 * @param timeout The maximal time that should be waited to aquire the lock
		 * @param stayOnSameThread Should the execution always stay on the current thread?
		 * @return The result of the Func given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 * @throws TimeoutException if a timeout occured
		 */
        public async Task<T> LockAsync<T>(Func<T> toLock, TimeSpan timeout, bool stayOnSameThread = false, CancellationToken cancellationToken = default(CancellationToken)) {
            NotNullUtil.CheckNonNull(toLock);
            // The timeout covers only getting the lock. Once it is held, toLock runs with no time
            // limit.
            if (!await WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread)) {
                throw new TimeoutException($"timeout of {timeout} reached");
            }
            try {
                return toLock();
            } finally {
                QuietRelease();
            }
        }

        /**
		 * Semantically equal to:<code>
		 * if(!toLock.Wait(timeout)) {<br/>
		 * &nbsp;&nbsp;throw new TimeoutException();<br/>
		 * }
		 * try {<br/>
		 * &nbsp;&nbsp;return toLock();<br/>
		 * } finally {<br/>
		 * &nbsp;&nbsp;mutex.Release();<br/>
		 * }
		 * </code>
		 *
		 * @param toLock The supplier that creates a value that shold be locked
		 * @param timeout The maximal time that should be waited to aquire the lock
		 * @return The result of the Func given by <code>toLock</code>
		 * @throws NullReferenceException if <code>toLock</code> is null
		 * @throws TimeoutException if a timeout occured
		 */
        public T Lock<T>(Func<T> toLock, TimeSpan timeout) {
            NotNullUtil.CheckNonNull(toLock);
            // A blocking wait of at most timeout. On false, nothing was acquired, so the exception
            // is thrown outside the try.
            if (!Wait(timeout)) {
                throw new TimeoutException($"timeout of {timeout} reached");
            }
            try {
                // The result is evaluated before the finally block releases the lock.
                return toLock();
            } finally {
                QuietRelease();
            }
        }
    }
}
