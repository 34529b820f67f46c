/*
 * Builds a tree of cancellation sources whose tokens give code a grace period before cancellation
 * takes effect. Cancelling a WaitableCancellationTokenSource cancels its inner source first, then
 * each attached child. Every WaitableCancellationToken registered on that inner token sets
 * IsCancellationRequested at once, but cancels its own CancellationToken (reached through the
 * implicit conversion) only after its delay. Children attach to a parent when created and detach
 * through the parent's handler for their Disposed event. Disposing a parent disposes every child
 * it still holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Tasks
{
    public sealed class WaitableCancellationToken : IDisposable
    {
        /// <summary>
        /// The delay, in milliseconds, between the source being cancelled and this token's own
        /// CancellationToken being cancelled.
        /// </summary>
        public readonly int MilliseccondsDelay;

        private readonly WaitableCancellationTokenSource _waitableSource;
        private readonly CancellationTokenSource _source;
        private readonly CancellationToken _token;
        private readonly CancellationTokenRegistration _registration;
        private bool _disposed;

        public bool IsCancellationRequested { get; private set; }

        internal static WaitableCancellationToken Create(WaitableCancellationTokenSource? waitableSource, int millisecondsDelay, CancellationToken originalToken)
        {
            if (waitableSource == null) throw new ArgumentNullException(nameof(waitableSource));
            if (millisecondsDelay < 0) throw new ArgumentOutOfRangeException(nameof(millisecondsDelay), "Argument must be greater than or equal to 0.");
            return new WaitableCancellationToken(waitableSource, millisecondsDelay, originalToken);
        }

        private WaitableCancellationToken(WaitableCancellationTokenSource waitableSource, int millisecondsDelay, CancellationToken originalToken)
        {
            this.MilliseccondsDelay = millisecondsDelay;
            _waitableSource = waitableSource;
            _source = new CancellationTokenSource();
            _token = _source.Token;

            var self = this;
            // Register runs the callback right away if originalToken is already cancelled. A token
            // made from a cancelled source therefore starts its delay during construction.
            _registration = originalToken.Register(() =>
            {
                try
                {
                    // This lock is shared with Dispose, so once Dispose has set _disposed, a later
                    // callback leaves the flag untouched.
                    lock (_source)
                        if (self._disposed) return;
                    self.IsCancellationRequested = true;
                }
                catch (ObjectDisposedException)
                {
                }
                // Example: with a delay of 500, IsCancellationRequested is true as soon as the
                // source is cancelled, and code holding the converted CancellationToken sees it
                // cancelled about 500 ms later. If the token is disposed during the delay, Cancel
                // throws ObjectDisposedException, which is swallowed.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(millisecondsDelay).ConfigureAwait(false);
                    try
                    {
                        self._source.Cancel();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                });
            });
        }

        public WaitableCancellationTokenSource CreateChildSource()
        {
            ThrowIfDisposed();
            // The child attaches to the source that created this token, so it is cancelled and
            // disposed along with that source.
            return WaitableCancellationTokenSource.Create(_waitableSource);
        }

        public WaitableCancellationTokenSource CreateChildSource(string name)
        {
            ThrowIfDisposed();
            return WaitableCancellationTokenSource.Create(name, _waitableSource);
        }

        ~WaitableCancellationToken()
        {
            Dispose(false);
        }

        private void ThrowIfDisposed()
        {
            if (_disposed) throw new ObjectDisposedException(nameof(WaitableCancellationTokenSource));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            lock (_source)
                _disposed = true;
            if (disposing)
            {
                try
                {
                    _registration.Dispose();
                    _source.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Code that receives this as a CancellationToken sees only the delayed inner token, not
        /// IsCancellationRequested.
        /// </summary>
        public static implicit operator CancellationToken(WaitableCancellationToken ex)
        {
            return ex._token;
        }
    }

    public sealed class WaitableCancellationTokenSource : IDisposable
    {
        private readonly CancellationTokenSource _source = new();
        /// <summary>
        /// Holds the child sources and is locked on itself. Cancel, CancelAfter and Dispose each
        /// walk this list, and each child repeats the walk for its own children.
        /// </summary>
        private readonly List<WaitableCancellationTokenSource> _linkedSourceList = new();
        private bool _disposed;

        public string Name { get; private set; }

        public WaitableCancellationTokenSource()
            : this("Unknown")
        {
        }

        /// <summary>
        /// The event starts with an empty handler, so Invoke in Dispose never meets a null
        /// delegate.
        /// </summary>
        public event EventHandler<EventArgs> Disposed = (e, i) => { };

        public WaitableCancellationTokenSource(string name)
        {
            Name = name;
        }

        public static WaitableCancellationTokenSource Create(WaitableCancellationTokenSource? parentSource)
        {
            return Create("Unknown", parentSource);
        }

        public static WaitableCancellationTokenSource Create(string name, WaitableCancellationTokenSource? parentSource)
        {
            if (parentSource == null) throw new ArgumentNullException(nameof(parentSource));
            return new WaitableCancellationTokenSource(name, parentSource);
        }

        private WaitableCancellationTokenSource(string name, WaitableCancellationTokenSource parentSource)
        {
            Name = name;
            // A disposed parent throws ObjectDisposedException here, so no child can be created
            // under it.
            parentSource.Attach(this);
        }

        ~WaitableCancellationTokenSource()
        {
            Dispose(false);
        }

        private void ThrowIfDisposed()
        {
            if (_disposed) throw new ObjectDisposedException($"{nameof(WaitableCancellationTokenSource)}[name={Name}]");
        }

        private void Attach(WaitableCancellationTokenSource childSource)
        {
            ThrowIfDisposed();
            lock (_linkedSourceList)
            {
                // Attaching the same child twice does nothing, so its Disposed handler is
                // subscribed only once.
                if (_linkedSourceList.Contains(childSource))
                {
                    return;
                }
                _linkedSourceList.Add(childSource);
                childSource.Disposed += DisposedEventHandler;
            }
        }

        private void DisposedEventHandler(object? sender, EventArgs args)
        {
            lock (_linkedSourceList)
            {
                // Returns early when the parent is itself being disposed. The parent's Dispose has
                // already set _disposed and cleared the list before disposing its children, and
                // their Disposed events arrive here. Monitor locks are re-entrant, so taking this
                // lock again on the same thread does not block.
                if (_disposed) return;
                if (sender is not WaitableCancellationTokenSource source) return;
                if (_linkedSourceList.Contains(source))
                {
                    _linkedSourceList.Remove(source);
                }
                source.Disposed -= DisposedEventHandler;
            }
        }

        public WaitableCancellationToken CreateToken(int millisecondsDelay)
        {
            ThrowIfDisposed();
            return WaitableCancellationToken.Create(this, millisecondsDelay, _source.Token);
        }

        public WaitableCancellationToken CreateToken(TimeSpan delay)
        {
            ThrowIfDisposed();
            // The fractional part is truncated, so 1.9 ms becomes 1. Values below 0 or above
            // int.MaxValue milliseconds are rejected before the cast.
            var milliseconds = (long)delay.TotalMilliseconds;
            if (milliseconds is < 0 or > int.MaxValue) throw new ArgumentOutOfRangeException(nameof(delay));
            return WaitableCancellationToken.Create(this, (int)milliseconds, _source.Token);
        }

        public void Cancel()
        {
            ThrowIfDisposed();
            // This source is cancelled before any child, so its own tokens start their delay
            // first. A failing child does not stop the rest: every exception is collected and
            // thrown together as one AggregateException after the loop.
            _source.Cancel();
            lock (_linkedSourceList)
            {
                List<Exception> exceptionList = new();
                foreach (WaitableCancellationTokenSource linkedSource in _linkedSourceList)
                {
                    try
                    {
                        linkedSource.Cancel();
                    }
                    catch (Exception exception)
                    {
                        exceptionList.Add(exception);
                    }
                }
                if (exceptionList.Any()) throw new AggregateException(exceptionList);
            }
        }

        public void CancelAfter(int millisecondsDelay)
        {
            ThrowIfDisposed();
            // The int is multiplied by a long constant, so any int value converts without
            // overflow; for example, 250 becomes 2,500,000 ticks.
            CancelAfter(new TimeSpan(millisecondsDelay * TimeSpan.TicksPerMillisecond));
        }

        public void CancelAfter(TimeSpan delay)
        {
            ThrowIfDisposed();
            _source.CancelAfter(delay);
            lock (_linkedSourceList)
            {
                List<Exception> exceptionList = new();
                foreach (WaitableCancellationTokenSource linkedSource in _linkedSourceList)
                {
                    try
                    {
                        // Each child receives the same delay, measured from its own call here.
                        linkedSource.CancelAfter(delay);
                    }
                    catch (Exception exception)
                    {
                        exceptionList.Add(exception);
                    }
                }
                if (exceptionList.Any()) throw new AggregateException(exceptionList);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // The early return makes repeated Dispose calls do nothing. The finalizer path only
            // sets the flag.
            if (_disposed) return;
            _disposed = true;
            if (disposing)
            {
                lock (_linkedSourceList)
                {
                    var array = _linkedSourceList.ToArray();
                    _linkedSourceList.Clear();

                    foreach (WaitableCancellationTokenSource linkedSource in array)
                    {
                        try
                        {
                            linkedSource.Dispose();
                        }
                        catch
                        {
                        }
                    }
                }
                _source?.Dispose();
                try
                {
                    // Raised last, so the parent can remove this source from its list. Exceptions
                    // from handlers are swallowed.
                    Disposed.Invoke(this, new EventArgs());
                }
                catch
                {
                }
            }
        }
    }
}
