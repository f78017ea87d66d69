// Stand-in for Android's main (UI) thread and its looper, as Xamarin.Forms' Android platform uses
// it: one dedicated thread working through a queue of actions.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    public static class MainThreadDispatcher
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static readonly Thread Thread;

        static MainThreadDispatcher()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public static bool IsMainThread => Thread.CurrentThread == Thread;

        /// <summary>Called with each exception an action on the main thread throws (default: written to stderr).</summary>
        public static Action<Exception> UnhandledException { get; set; } = e => Console.Error.WriteLine("main thread: " + e);

        public static SynchronizationContext SynchronizationContext { get; } = new MainThreadSynchronizationContext();

        public static void BeginInvoke(Action action) => Queue.Add(action ?? throw new ArgumentNullException(nameof(action)));

        /// <summary>Runs an action on the main thread and waits for it (inline when already there).</summary>
        public static void Invoke(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }

            InvokeAsync(() =>
            {
                action();
                return true;
            }).GetAwaiter().GetResult();
        }

        public static Task<T> InvokeAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvoke(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }

        /// <summary>Completes once every action queued before it has run.</summary>
        public static Task DrainAsync() => InvokeAsync(() => true);

        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            foreach (var action in Queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }
            }
        }

        private sealed class MainThreadSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
