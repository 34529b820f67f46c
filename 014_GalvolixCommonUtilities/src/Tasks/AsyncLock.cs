/*
 * Gives asynchronous mutual exclusion over a SemaphoreSlim with one slot. LockAsync waits for the
 * slot and yields an IDisposable whose Dispose releases it. Each overload funnels into
 * LockAsync(string, CancellationToken), which maps the wait's outcome through the private
 * LockAsync to the releaser or an exception. Lock names only decorate messages; all names share
 * one semaphore. The lock is not reentrant: a holder that locks again waits indefinitely.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Tasks
{
    public class AsyncLock : IDisposable
    {
        public bool IsDisposed { get; private set; }

        private static readonly string _defaultLockName = "UnknownLock";

        private readonly string _instanceName;
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// One cached completed task holding a single Releaser is handed out for every acquisition.
        /// Disposing it more times than the lock was taken pushes Release past the maximum count of
        /// 1, which throws and is wrapped in AsyncLockReleaserException.
        /// </summary>
        private readonly Task<IDisposable> _releaser;

        [DebuggerStepThrough]
        public AsyncLock() : this(nameof(AsyncLock)) {}

        [DebuggerStepThrough]
        public AsyncLock(
            string instanceName
        )
        {
            if (string.IsNullOrEmpty(instanceName) == true)
            {
                throw new ArgumentException("instanceName is empty.");
            }

            _instanceName = instanceName;
            _semaphore = new SemaphoreSlim(1, 1);
            _releaser = Task.FromResult((IDisposable)new Releaser(_instanceName, this));
        }

        /// <summary>
        /// The finalizer only marks the instance disposed and leaves the managed semaphore alone.
        /// </summary>
        [DebuggerStepThrough]
        ~AsyncLock()
        {
            Dispose(false);
        }

        [DebuggerStepThrough]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [DebuggerStepThrough]
        private void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                _semaphore.Dispose();
            }

            IsDisposed = true;
        }

        [DebuggerStepThrough]
        public Task<IDisposable> LockAsync()
        {
            return LockAsync(CancellationToken.None);
        }

        [DebuggerStepThrough]
        public Task<IDisposable> LockAsync(
            string lockName
        )
        {
            return LockAsync(lockName, CancellationToken.None);
        }

        [DebuggerStepThrough]
        public Task<IDisposable> LockAsync(
            CancellationToken token
        )
        {
            return LockAsync(_defaultLockName, token);
        }

        public Task<IDisposable> LockAsync(
            string lockName,
            CancellationToken token
        )
        {
            // IsDisposed is checked only here, before waiting. A null or empty lockName shows as
            // the default name in the message.
            if (IsDisposed == true)
            {
                throw new ObjectDisposedException(nameof(AsyncLock), $"{_instanceName}.{(string.IsNullOrEmpty(lockName) == true ? _defaultLockName : lockName)} is already disposed.");
            }

            // With an infinite timeout the wait ends only by acquiring the slot, by cancellation
            // through the token, or by failure.
            Task<bool> wait = _semaphore.WaitAsync(Timeout.Infinite, token);

            // When the wait completes synchronously the outcome is mapped at once, so an exception
            // escapes from this call itself rather than through the returned task.
            if (wait.IsCompleted == false)
            {
                // CancellationToken.None lets the continuation run even after cancellation, so it
                // can translate it. It runs synchronously on the default scheduler. Result is safe
                // because the private method returns an already completed task or throws.
                return wait.ContinueWith(task => LockAsync(task, false, lockName, token).Result, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }
            else
            {
                return LockAsync(wait, true, lockName, token);
            }
        }

        private Task<IDisposable> LockAsync(
            Task<bool> wait,
            bool isDirectCompletion,
            string lockName,
            CancellationToken token
        )
        {
            // A true result returns the shared releaser. A false result or a canceled wait becomes
            // OperationCanceledException carrying the caller's token. A faulted wait falls
            // through.
            if (wait.IsCompletedSuccessfully == true)
            {
                if (wait.Result == false)
                {
                    throw new OperationCanceledException($"Operation is canceled. [State=1, IsDirectCompletion={isDirectCompletion}, Lock name={_instanceName}.{lockName}]", token);
                }
                return _releaser;
            }
            else if (wait.IsCanceled == true)
            {
                throw new OperationCanceledException($"Operation is canceled. [State=2, IsDirectCompletion={isDirectCompletion}, Lock name={_instanceName}.{lockName}]", token);
            }

            // A faulted wait builds a state-3 exception with the semaphore's count and handle
            // state, which the catch then wraps as state 4. If reading that state throws, as
            // AvailableWaitHandle does on a disposed semaphore, that error is wrapped instead.
            // Either way the caller sees state 4.
            try
            {
                bool isClosed = _semaphore.AvailableWaitHandle.SafeWaitHandle.IsClosed;
                bool isInvalid = _semaphore.AvailableWaitHandle.SafeWaitHandle.IsInvalid;
                int currentCount = _semaphore.CurrentCount;
                throw new AsyncLockException($"LockAsync failed. [State=3, IsDirectCompletion={isDirectCompletion}, Lock name={_instanceName}.{lockName}, Current count={currentCount}, IsClosed={isClosed}], IsInvalid={isInvalid}");
            }
            catch (Exception ex)
            {
                throw new AsyncLockException($"LockAsync failed. [State=4, IsDirectCompletion={isDirectCompletion}, Lock name={_instanceName}.{lockName}]", ex);
            }
        }

        /// <summary>
        /// Shared by all acquisitions of its lock; the name is kept only for the failure message.
        /// </summary>
        private sealed class Releaser : IDisposable
        {
            private readonly string _instanceName;
            private readonly AsyncLock _toRelease;

            [DebuggerStepThrough]
            internal Releaser(
                string instanceName,
                AsyncLock toRelease
            )
            {
                _instanceName = instanceName;
                _toRelease = toRelease;
            }

            public void Dispose()
            {
                try
                {
                    _toRelease._semaphore.Release();
                }
                catch (Exception ex)
                {
                    throw new AsyncLockReleaserException($"Release failed. [name={_instanceName}]", ex);
                }
            }
        }
    }
}
