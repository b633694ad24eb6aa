// Stand-in for the phone platform: the app's one main (UI) thread and its work queue.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Zalvidex.Host
{
    /// <summary>
    /// A dedicated thread that runs posted work in order. It is also the thread's
    /// SynchronizationContext, so awaits started on it come back to it. An exception escaping a
    /// work item (an async void method, say) is printed to stderr, as a crash reporter would,
    /// and the loop goes on.
    /// </summary>
    internal sealed class MainThread : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly Action _afterEach;
        private readonly Thread _thread;
        private int _pending;
        private long _lastActivity;
        private volatile bool _stopped;

        /// <summary>
        /// afterEach runs on the main thread after every work item.
        /// </summary>
        public MainThread(Action afterEach)
        {
            _afterEach = afterEach;
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// How long the queue has been empty with nothing running; zero while work is pending.
        /// </summary>
        public TimeSpan QuietFor => Volatile.Read(ref _pending) > 0
            ? TimeSpan.Zero
            : _clock.Elapsed - TimeSpan.FromTicks(Interlocked.Read(ref _lastActivity));

        public void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            Touch();
            try
            {
                _queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // Stopped: work posted after the end is dropped.
                Interlocked.Decrement(ref _pending);
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            Post(() => callback(state));
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            Invoke(() =>
            {
                callback(state);
                return true;
            });
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs func on the main thread and waits for its result; its exception is rethrown here.
        /// </summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }

            if (_queue.IsAddingCompleted)
            {
                throw new ObjectDisposedException(nameof(MainThread));
            }

            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception exception)
                {
                    result.SetException(exception);
                }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Ends the thread; work still queued is dropped.
        /// </summary>
        public void Dispose()
        {
            _stopped = true;
            _queue.CompleteAdding();
            if (!IsCurrent)
            {
                _thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        private void Touch()
        {
            Interlocked.Exchange(ref _lastActivity, _clock.Elapsed.Ticks);
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    if (_stopped)
                    {
                        continue;
                    }

                    action();
                    _afterEach?.Invoke();
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine($"[crash] unhandled exception on the main thread: {exception}");
                }
                finally
                {
                    Touch();
                    Interlocked.Decrement(ref _pending);
                }
            }
        }
    }
}
