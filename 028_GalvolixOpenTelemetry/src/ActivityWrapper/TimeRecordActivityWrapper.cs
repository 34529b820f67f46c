/*
 * Measures wall-clock time from construction to disposal. On Dispose it records that time in
 * seconds to the histogram, adds CounterDelta to the counter, and disposes the wrapped Activity.
 * Tags given at construction or through AddTag and AddTags go on both measurements; with none,
 * both are recorded untagged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galvolix.OpenTelemetry.Metrics;
namespace Galvolix.OpenTelemetry.ActivityWrapper;

public class TimeRecordActivityWrapper : IActivityWrapper
{
    private bool _disposedValue;
    private readonly Activity _activity;
    private readonly IHistogramMetrics<double> _histogram;
    private readonly ICounterMetrics<int> _counter;

    private readonly DateTime _start;
    private List<KeyValuePair<string, object>>? _additionalTags;

    public TimeRecordActivityWrapper(Activity activity, IHistogramMetrics<double> durationHistogram, ICounterMetrics<int> counter)
        : this(activity, durationHistogram, counter, null)
    {
    }

    /// <summary>
    /// Read only at disposal, so a caller may change it any time before Dispose; the monitor sets
    /// it from the Start delta.
    /// </summary>
    public int CounterDelta { get; set; } = 1;
    
    public TimeRecordActivityWrapper(Activity activity, IHistogramMetrics<double> durationHistogram, ICounterMetrics<int> counter, IEnumerable<KeyValuePair<string, object>>? tags)
    {
        _activity = activity;
        _histogram = durationHistogram;
        _counter = counter;
        // Empty input leaves the list null so Dispose takes the untagged path; the list is a copy,
        // so later changes to the caller's sequence are not seen.
        if (tags != null && tags.Any())
        {
            _additionalTags = new List<KeyValuePair<string, object>>(tags);
        }
        
        _start = DateTime.Now;
    }
    
    /// <inheritdoc />
    public Activity GetActivity()
        => _activity;
    
    /// <inheritdoc />
    public void AddTag(KeyValuePair<string, object> tag)
    {
        _additionalTags ??= new List<KeyValuePair<string, object>>();
        _additionalTags.Add(tag);
    }

    /// <inheritdoc />
    public void AddTags(IEnumerable<KeyValuePair<string, object>> tags)
    {
        _additionalTags ??= new List<KeyValuePair<string, object>>();
        _additionalTags.AddRange(tags);
    }

    #region Dispose

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            // Only an explicit Dispose records metrics and disposes the activity; from the
            // finalizer just the flag is set. Example: 1.5 s elapsed with CounterDelta 2 records
            // 1.5 and adds 2.
            if (disposing)
            {
                var duration = DateTime.Now - _start;
                if (_additionalTags != null)
                {
                    _histogram.Record(duration.TotalSeconds, new ReadOnlySpan<KeyValuePair<string, object>>(_additionalTags.ToArray()));
                    _counter.Add(CounterDelta, new ReadOnlySpan<KeyValuePair<string, object>>(_additionalTags.ToArray()));
                }
                else
                {
                    _histogram.Record(duration.TotalSeconds);
                    _counter.Add(CounterDelta);
                }

                _activity?.Dispose();
            }

            _disposedValue = true;
        }
    }

    ~TimeRecordActivityWrapper()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    #endregion
    
}
