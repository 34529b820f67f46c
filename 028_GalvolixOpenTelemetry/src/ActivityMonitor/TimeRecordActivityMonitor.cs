/*
 * Turns each Start call into a timed unit of work. It fetches an Activity from the supplied
 * getter, optionally tags it with an id, writes a trace log line, and returns a
 * TimeRecordActivityWrapper that records duration and a count when disposed. Overloads without a
 * delta use 1, and all eight funnel into four private SendLog helpers. The helpers differ only in
 * whether an id is tagged and logged and whether extra tags go on to the wrapper. The same counter
 * and histogram are handed to every wrapper this monitor returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Galvolix.Logging;
using Galvolix.OpenTelemetry.ActivityWrapper;
using Galvolix.OpenTelemetry.Metrics;
namespace Galvolix.OpenTelemetry.ActivityMonitor;

internal class TimeRecordActivityMonitor : IActivityMonitor, IActivityMonitor<int>
{
    private readonly Func<Activity> _activityGetter;
    private readonly ICounterMetrics<int> _counter;
    private readonly IHistogramMetrics<double> _histogram;
    private readonly string _message;

    internal TimeRecordActivityMonitor(Func<Activity> activityGetter, string name, ICounterMetrics<int> counter, IHistogramMetrics<double> histogram)
    {
        _activityGetter = activityGetter;
        _counter = counter;
        _histogram = histogram;
        // Built once so every log call reuses it; for name "Orders" the line reads "Orders
        // called.", or "[<guid>] Orders called." on the id overloads.
        _message = name + " called.";
    }

    public IActivityWrapper Start() => SendLog(1);
    public IActivityWrapper Start(int delta) => SendLog(delta);
    public IActivityWrapper Start(string key, Guid id) => SendLog(1, key, id);
    public IActivityWrapper Start(int delta, string key, Guid id) => SendLog(delta, key, id);
    public IActivityWrapper Start(params KeyValuePair<string, object>[] tags) => SendLog(1, tags);
    public IActivityWrapper Start(string key, Guid id, params KeyValuePair<string, object>[] tags) => SendLog(1, key, id, tags);
    public IActivityWrapper Start(int delta, params KeyValuePair<string, object>[] tags) => SendLog(delta, tags);
    public IActivityWrapper Start(int delta, string key, Guid id, params KeyValuePair<string, object>[] tags) => SendLog(delta, key, id, tags);
    
    private IActivityWrapper SendLog(int delta)
    {
        var activity = _activityGetter.Invoke();
        GalvolixLogger.LogTrace(_message);
        return new TimeRecordActivityWrapper(activity, _histogram, _counter) { CounterDelta = delta };
    }
    
    private IActivityWrapper SendLog(int delta, string key, Guid id)
    {
        var activity = _activityGetter.Invoke();
        // The getter may yield null, so the id tag goes on the activity only when one exists; it
        // is not added to the metric tags.
        activity?.SetTag(key, id);
        GalvolixLogger.LogTrace($"[{id}] {_message}");
        return new TimeRecordActivityWrapper(activity, _histogram, _counter) { CounterDelta = delta };
    }
    
    private IActivityWrapper SendLog(int delta, KeyValuePair<string, object>[] tags)
    {
        var activity = _activityGetter.Invoke();
        GalvolixLogger.LogTrace(_message);
        return new TimeRecordActivityWrapper(activity, _histogram, _counter, tags) { CounterDelta = delta };
    }
    
    private IActivityWrapper SendLog(int delta, string key, Guid id, KeyValuePair<string, object>[] tags)
    {
        var activity = _activityGetter.Invoke();
        activity?.SetTag(key, id);
        GalvolixLogger.LogTrace($"[{id}] {_message}");
        return new TimeRecordActivityWrapper(activity, _histogram, _counter, tags) { CounterDelta = delta };
    }
}
