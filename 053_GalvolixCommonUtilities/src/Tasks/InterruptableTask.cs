/*
 * Runs an action on a dedicated worker thread so the caller can abandon it when cancelled. The
 * constructor starts a thread that blocks on an auto-reset event. ExecuteAsync stores the action,
 * signals the event, and polls the shared _finished and _exception fields every 10 ms. On
 * cancellation it interrupts the worker, waits for it to mark itself finished, and starts a
 * replacement thread on the same event. Only one call can be in flight at a time, since a second
 * call would overwrite _action and _finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Tasks
{
    public sealed class InterruptableTask : IDisposable
    {
        private bool _disposed;
        private bool _canceledByDisposing;
        private AutoResetEvent? _autoResetEvent;
        private Thread _thread;
        private Action? _action;
        private bool _finished;
        private Exception? _exception;

        public InterruptableTask()
        {
            _autoResetEvent = new AutoResetEvent(false);
            _thread = new Thread(ThreadProc);
            _thread.Start();
        }

        private void ThreadProc()
        {
            while (true)
            {
                try
                {
                    // The worker waits here between calls. Each Set releases one wait, and the
                    // event then resets itself.
                    _autoResetEvent?.WaitOne();
                    if (_canceledByDisposing)
                    {
                        _finished = true;
                        break;
                    }
                    _action?.Invoke();
                }
                catch (ThreadInterruptedException)
                {
                    // Thread.Interrupt raises this only when the thread is blocked, or the next
                    // time it blocks. An action running non-blocking code keeps going until it
                    // waits or sleeps. The finally block still sets _finished, which ends the
                    // caller's wait loop.
                    break;
                }
                catch (Exception ex)
                {
                    _exception = ex;
                }
                finally
                {
                    _finished = true;
                }
            }
        }

        ~InterruptableTask()
        {
            Dispose(false);
        }

        public async Task ExecuteAsync(Action action, CancellationToken token)
        {
            if (_disposed) throw new ObjectDisposedException(nameof(InterruptableTask));
            _action = action;
            _finished = false;
            _exception = null;
            _autoResetEvent?.Set();

            while (true)
            {
                if (token.IsCancellationRequested)
                {
                    _thread.Interrupt();
                    while (!_finished)
                    {
                        await Task.Delay(10).ConfigureAwait(false);
                    }
                    _thread = new Thread(ThreadProc);
                    _thread.Start();

                    // Awaiting an already-cancelled task throws a TaskCanceledException to the
                    // caller. Awaiting the faulted task below rethrows the action's exception.
                    await Task.FromCanceled(token);
                }

                if (_finished)
                {
                    if (_exception != null)
                    {
                        await Task.FromException(_exception);
                    }
                    break;
                }
                else
                {
                    await Task.Delay(10).ConfigureAwait(false);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    _canceledByDisposing = true;
                    _autoResetEvent?.Set();
                    if (_autoResetEvent != null)
                    {
                        // Blocks the disposing thread, polling every 1 ms, until the worker has
                        // seen the flag and marked itself finished.
                        while (!_finished)
                        {
                            Thread.Sleep(1);
                        }
                    }
                    _autoResetEvent?.Dispose();
                }
                catch
                {
                }
                finally
                {
                    _autoResetEvent = null;
                }
            }
            _disposed = true;
        }
    }
}
