/*
 * Coordinates shutdown between two sides. Wait marks the worker ready and blocks until Stop
 * signals. Stop waits for that readiness first, so a stop cannot land before the waiting side has
 * started.
 */
namespace ORiN3.RemoteEngine.Core.Lifetime;

internal class ApplicationStopManager : IApplicationStopper, IDisposable
{
    private bool _disposedValue;

    private readonly ManualResetEvent _ready = new(false);
    private readonly ManualResetEvent _stopCalled = new(false);

    ~ApplicationStopManager()
    {
    }

    public void Stop()
    {
        _ready.WaitOne(); // BackgroundService 実行前の終了防止
        _stopCalled.Set();
    }

    public void Wait()
    {
        // Manual-reset events stay signalled, so later calls to either method return without
        // blocking.
        _ready.Set();
        _stopCalled.WaitOne();
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            _ready.Dispose();
            _stopCalled.Dispose();
        }

        _disposedValue = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
