/*
 * Declares how callers build metric instruments: each instrument-creating overload takes the name
 * parts last as params, and the longer overloads add instrument tags, unit and description. The
 * methods fall into four groups, observable gauges, observable counters, counters and histograms,
 * plus CreateMeasurement for callbacks that return measurements.
 */
using Galvolix.OpenTelemetry.Metrics;
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;

namespace Galvolix.OpenTelemetry
{
    /// <summary>
    /// Creates instruments whose name is built from the name parts in snake_case, carrying the
    /// factory's common tags.
    /// </summary>
    public interface IMetricsFactory
    {
        /// <summary>
        /// Plain-value callbacks: func yields one value at each collection, with no tags of its
        /// own.
        /// </summary>
        IObservableMetrics CreateObservableGauge<T>(Func<T> func, params string[] names) where T : struct;
        IObservableMetrics CreateObservableGauge<T>(Func<T> func, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        IObservableMetrics CreateObservableGauge<T>(Func<T> func, string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        /// <summary>
        /// Overloads taking Measurement&lt;T&gt; callbacks have no tags argument, since each
        /// measurement carries its own tags, which CreateMeasurement can set.
        /// </summary>
        IObservableMetrics CreateObservableGauge<T>(Func<Measurement<T>> observableFunction, params string[] names) where T : struct;
        IObservableMetrics CreateObservableGauge<T>(Func<Measurement<T>> func, string? unit, string? description, params string[] names) where T : struct;
        /// <summary>
        /// Returning several measurements reports one value per tag combination from one instrument
        /// in a single collection.
        /// </summary>
        IObservableMetrics CreateObservableGauge<T>(Func<IEnumerable<Measurement<T>>> observableFunction, params string[] names) where T : struct;
        IObservableMetrics CreateObservableGauge<T>(Func<IEnumerable<Measurement<T>>> observableFunction, string? unit, string? description, params string[] names) where T : struct;

        /// <summary>
        /// Observable counters take the same callback shapes as gauges; the callback reports the
        /// running total, not the change since the last collection.
        /// </summary>
        IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<Measurement<T>> observableFunction, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<Measurement<T>> observableFunction, string? unit, string? description, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<IEnumerable<Measurement<T>>> observableFunction, params string[] names) where T : struct;
        IObservableMetrics CreateObservableCounter<T>(Func<IEnumerable<Measurement<T>>> observableFunction, string? unit, string? description, params string[] names) where T : struct;

        /// <summary>
        /// Counters and histograms are pushed by the caller through the returned object rather than
        /// read by a callback.
        /// </summary>
        ICounterMetrics<T> CreateCounter<T>(params string[] names) where T : struct;
        ICounterMetrics<T> CreateCounter<T>(IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        ICounterMetrics<T> CreateCounter<T>(string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;

        IHistogramMetrics<T> CreateHistogram<T>(params string[] names) where T : struct;
        IHistogramMetrics<T> CreateHistogram<T>(IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;
        IHistogramMetrics<T> CreateHistogram<T>(string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct;

        /// <summary>
        /// Wraps a value and its tags for the Measurement-returning callbacks above.
        /// </summary>
        Measurement<T> CreateMeasurement<T>(T value, IEnumerable<KeyValuePair<string, object?>> tags) where T : struct;
    }
}
