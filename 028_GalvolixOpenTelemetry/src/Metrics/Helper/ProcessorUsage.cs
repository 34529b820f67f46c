/*
 * Reports the process's CPU usage as a percentage of all logical processors over the interval
 * since the previous reading; the first interval starts at the process start time. Each
 * GetCurrentValue call moves the baseline forward, so readings do not overlap. Disposing releases
 * the Process and makes later readings throw.
 */
using System;
using System.Diagnostics;

namespace Galvolix.OpenTelemetry.Metrics.Helper;

public sealed class ProcessorUsage : IDisposable
{
    private Process? _process;
    private DateTime _lastTime;
    private TimeSpan _lastTotalProcessorTime;

    public ProcessorUsage() 
        : this(Process.GetCurrentProcess())
    {
    }

    public ProcessorUsage(int processId)
        : this(Process.GetProcessById(processId))
    {
    }

    private ProcessorUsage(Process process)
    {
        _process = process;
        _lastTime = process.StartTime.ToUniversalTime();
        _lastTotalProcessorTime = process.TotalProcessorTime;
    }

    ~ProcessorUsage()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // From the finalizer nothing is touched; only an explicit Dispose releases the Process,
        // ignoring any exception that raises.
        if (!disposing)
        {
            return;
        }

        try
        {
            _process?.Dispose();
        }
        catch
        {
        }

        _process = default;
    }

    public double GetCurrentValue()
    {
        if (_process is null)
        {
            throw new ObjectDisposedException(nameof(_process));
        }

        var newTime = DateTime.UtcNow;
        var newTotalProcessorTime = _process.TotalProcessorTime;
        
        var timeDiff = (newTime - _lastTime).TotalMilliseconds;
        var totalProcessorTimeDiff = (newTotalProcessorTime - _lastTotalProcessorTime).TotalMilliseconds;
        
        _lastTime = newTime;
        _lastTotalProcessorTime = newTotalProcessorTime;
        
        // Example: 2000 ms of CPU time over 1000 ms on 4 processors gives 2000 / (4 × 1000) × 100
        // = 50.
        return totalProcessorTimeDiff
               / (Environment.ProcessorCount * timeDiff)
               * 100.0;
    }
}
