/*
 * Runs a caller's delegate under an async lock that admits one holder at a time, built directly on
 * a SemaphoreSlim with a count of one. Every LockAsync overload follows the same sequence: wait
 * for the semaphore (optionally with a timeout), run the delegate, then release in a finally
 * block. The overloads differ only in whether the delegate is synchronous or returns a Task, and
 * whether a result is passed back. The lock is not reentrant, so calling LockAsync on the same
 * instance from inside the delegate waits on itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Common;

public sealed partial class AsyncMutex : SemaphoreSlim
{
  /// <summary>
  /// Initial and maximum count are both 1, so the first waiter gets in immediately and any later
  /// waiter queues until a release.
  /// </summary>
  public AsyncMutex()
    : base(1, 1)
  {
  }

  public async Task LockAsync(
    Func<Task> toLock,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<Task> func = toLock;
    NotNullUtil.CheckNonNull<Func<Task>>(func, nameof (toLock));
    // The wait sits outside the try, so a cancelled wait throws without releasing a lock it never
    // took; stayOnSameThread goes to ConfigureAwait, where true resumes on the captured context.
    await this.WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
    try
    {
      await func().ConfigureAwait(stayOnSameThread);
    }
    finally
    {
      this.QuietRelease();
    }
  }

  public async Task LockAsync(
    Func<Task> toLock,
    TimeSpan timeout,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<Task> func = toLock;
    NotNullUtil.CheckNonNull<Func<Task>>(func, nameof (toLock));
    // WaitAsync returns false when the timeout passes without getting the lock, and that becomes a
    // TimeoutException; no release follows because the try has not been entered.
    if (!await this.WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread))
      throw new TimeoutException(string.Format("timeout of {0} reached", (object) timeout));
    try
    {
      await func().ConfigureAwait(stayOnSameThread);
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task LockAsync(
    Action toLock,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Action action = toLock;
    NotNullUtil.CheckNonNull<Action>(action, nameof (toLock));
    await this.WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
    try
    {
      // The synchronous delegate runs inline while the lock is held, so other callers stay blocked
      // until it returns or throws.
      action();
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task LockAsync(
    Action toLock,
    TimeSpan timeout,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Action action = toLock;
    NotNullUtil.CheckNonNull<Action>(action, nameof (toLock));
    if (!await this.WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread))
      throw new TimeoutException(string.Format("timeout of {0} reached", (object) timeout));
    try
    {
      action();
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task<T> LockAsync<T>(
    Func<Task<T>> toLock,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<Task<T>> func = toLock;
    NotNullUtil.CheckNonNull<Func<Task<T>>>(func, nameof (toLock));
    await this.WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
    try
    {
      return await func().ConfigureAwait(stayOnSameThread);
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task<T> LockAsync<T>(
    Func<Task<T>> toLock,
    TimeSpan timeout,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<Task<T>> func = toLock;
    NotNullUtil.CheckNonNull<Func<Task<T>>>(func, nameof (toLock));
    if (!await this.WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread))
      throw new TimeoutException(string.Format("timeout of {0} reached", (object) timeout));
    try
    {
      return await func().ConfigureAwait(stayOnSameThread);
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task<T> LockAsync<T>(
    Func<T> toLock,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<T> func = toLock;
    NotNullUtil.CheckNonNull<Func<T>>(func, nameof (toLock));
    await this.WaitAsync(cancellationToken).ConfigureAwait(stayOnSameThread);
    try
    {
      return func();
    }
    finally
    {
        this.QuietRelease();
    }
  }

  public async Task<T> LockAsync<T>(
    Func<T> toLock,
    TimeSpan timeout,
    bool stayOnSameThread = false,
    CancellationToken cancellationToken = default)
  {
    Func<T> func = toLock;
    NotNullUtil.CheckNonNull<Func<T>>(func, nameof (toLock));
    if (!await this.WaitAsync(timeout, cancellationToken).ConfigureAwait(stayOnSameThread))
      throw new TimeoutException(string.Format("timeout of {0} reached", (object) timeout));
    try
    {
      return func();
    }
    finally
    {
        this.QuietRelease();
    }
  }

  /// <summary>
  /// Release throws SemaphoreFullException when the count is already 1, for example after an extra
  /// direct Release on this instance; swallowing it keeps that error from replacing the delegate's
  /// own exception in the finally blocks.
  /// </summary>
  public void QuietRelease()
  {
    try
    {
      this.Release();
    }
    catch (SemaphoreFullException)
    {
    }
  }
}
