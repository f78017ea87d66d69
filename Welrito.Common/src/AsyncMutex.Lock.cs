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

        public void Lock(Action toLock) {
            NotNullUtil.CheckNonNull(toLock);
            Wait();
            try {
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
