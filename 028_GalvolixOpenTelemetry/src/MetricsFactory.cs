/*
 * Creates System.Diagnostics.Metrics instruments on one Meter and wraps them in the library's
 * metric types. Names pass through MetricsNameCreator, which joins the parts and converts them to
 * snake case. Tags given at construction act as common tags. Every overload that has a tags
 * parameter puts the common tags before the per-call tags, and uses the common array alone when
 * the call passes none. Shorter overloads fill in empty tags and a null unit and description, then
 * cascade to the one method that calls the Meter. Disposing the factory disposes the Meter, which
 * stops its instruments from publishing.
 */
using Galvolix.OpenTelemetry.Metrics;
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Linq;

namespace Galvolix.OpenTelemetry
{
    public class MetricsFactory : IMetricsFactory, IDisposable
    {
        /// <summary>
        /// One Meter, named and versioned by the constructor; every instrument created here belongs
        /// to it.
        /// </summary>
        private readonly Meter _meter;

        /// <summary>
        /// Common tags, Currently, all instruments must be tagged with these tags, otherwise Prometheus cannot collects the metrics.
        /// </summary>
        private readonly KeyValuePair<string, object?>[] _commonTags;

        public MetricsFactory(string name) : this(name, null)
        {
        }

        public MetricsFactory(string name, string? version)
            : this(name, version, Array.Empty<KeyValuePair<string, object?>>())
        {
        }

        public MetricsFactory(string name, string? version, IEnumerable<KeyValuePair<string, object?>> tags)
        {
            _meter = new Meter(name, version);

            // ToArray takes a snapshot of the tags once, so later changes to the caller's sequence
            // do not reach instruments created afterwards.
            _commonTags = tags.ToArray() ?? Array.Empty<KeyValuePair<string, object?>>();
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<T> func, params string[] names) where T : struct
        {
            return CreateObservableGauge(func,
                Array.Empty<KeyValuePair<string, object?>>(),
                names);
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<T> func, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            return CreateObservableGauge(func, null, null, tags, names);
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<T> func, string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            KeyValuePair<string, object?>[] mergedTags;
            // Common tags come first, then call tags: common [host=a] with call tags [pool=x]
            // gives [host=a, pool=x]. With no call tags, the shared common array is reused without
            // copying.
            if (tags.Count() != 0)
            {
                var mergedTagsTemp = new List<KeyValuePair<string, object?>>();
                mergedTagsTemp.AddRange(_commonTags);
                mergedTagsTemp.AddRange(tags);
                mergedTags = mergedTagsTemp.ToArray();
            }
            else
            {
                mergedTags = _commonTags;
            }

            // The lambda captures the merged array, so each observation reports the current value
            // of func with the same fixed tags.
            return CreateObservableGauge(() => new Measurement<T>(func.Invoke(), mergedTags), unit, description, names);
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<Measurement<T>> observableFunction, params string[] names) where T : struct
        {
            return CreateObservableGauge(observableFunction,
                null,
                null,
                names);
        }

        /// <summary>
        /// Measurements returned by func keep only their own tags, and common tags are not added on
        /// this path; CreateMeasurement can merge them in.
        /// </summary>
        public IObservableMetrics CreateObservableGauge<T>(Func<Measurement<T>> func, string? unit, string? description, params string[] names) where T : struct
        {
            var name = MetricsNameCreator.Create(names);

            // The Meter stores the callback and invokes it each time a listener collects, not at
            // creation.
            return new ObservableMetrics<T>(_meter.CreateObservableGauge<T>(name, func, unit, description));
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<IEnumerable<Measurement<T>>> observableFunction, params string[] names) where T : struct
        {
            return CreateObservableGauge(observableFunction,
                null,
                null,
                names);
        }

        public IObservableMetrics CreateObservableGauge<T>(Func<IEnumerable<Measurement<T>>> observableFunction, string? unit, string? description, params string[] names) where T : struct
        {
            var name = MetricsNameCreator.Create(names);

            return new ObservableMetrics<T>(_meter.CreateObservableGauge<T>(name, observableFunction, unit, description));
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, params string[] names) where T : struct
        {
            return CreateObservableCounter(observableFunction,
                Array.Empty<KeyValuePair<string, object?>>(),
                names);
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            return CreateObservableCounter(observableFunction, null, null, tags, names);
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<T> observableFunction, string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            KeyValuePair<string, object?>[] mergedTags;
            // Same merge as the gauge path: common tags then call tags, or the common array alone
            // when the call passes none.
            if (tags.Count() != 0)
            {
                var mergedTagsTemp = new List<KeyValuePair<string, object?>>();
                mergedTagsTemp.AddRange(_commonTags);
                mergedTagsTemp.AddRange(tags);
                mergedTags = mergedTagsTemp.ToArray();
            }
            else
            {
                mergedTags = _commonTags;
            }

            // An observable counter treats each callback value as the running total, not as an
            // increment to add.
            return CreateObservableCounter(() => new Measurement<T>(observableFunction.Invoke(), mergedTags), unit, description, names);
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<Measurement<T>> observableFunction, params string[] names) where T : struct
        {
            return CreateObservableCounter(observableFunction, null, null, names);
        }

        /// <summary>
        /// As with gauges, the tags on the supplied Measurement are used as they are, without the
        /// common tags.
        /// </summary>
        public IObservableMetrics CreateObservableCounter<T>(Func<Measurement<T>> observableFunction, string? unit, string? description, params string[] names) where T : struct
        {
            var name = MetricsNameCreator.Create(names);

            return new ObservableMetrics<T>(_meter.CreateObservableCounter<T>(name, observableFunction, unit, description));
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<IEnumerable<Measurement<T>>> observableFunction, params string[] names) where T : struct
        {
            return CreateObservableCounter(observableFunction, null, null, names);
        }

        public IObservableMetrics CreateObservableCounter<T>(Func<IEnumerable<Measurement<T>>> observableFunction, string? unit, string? description, params string[] names) where T : struct
        {
            var name = MetricsNameCreator.Create(names);

            return new ObservableMetrics<T>(_meter.CreateObservableCounter<T>(name, observableFunction, unit, description));
        }

        public ICounterMetrics<T> CreateCounter<T>(params string[] names) where T : struct
        {
            return CreateCounter<T>(Array.Empty<KeyValuePair<string, object?>>(), names);
        }

        public ICounterMetrics<T> CreateCounter<T>(IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            return CreateCounter<T>(null, null, tags, names);
        }

        public ICounterMetrics<T> CreateCounter<T>(string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            // The name is built first, so an empty or null list of parts throws before any
            // instrument is created.
            var name = MetricsNameCreator.Create(names);

            KeyValuePair<string, object?>[] mergedTags;
            if (tags.Count() != 0)
            {
                var mergedTagsTemp = new List<KeyValuePair<string, object?>>();
                mergedTagsTemp.AddRange(_commonTags);
                mergedTagsTemp.AddRange(tags);
                mergedTags = mergedTagsTemp.ToArray();
            }
            else
            {
                mergedTags = _commonTags;
            }

            // Here the merged tags go to Meter.CreateCounter as instrument-level tags, so they
            // describe the instrument itself rather than being attached to each Add call.
            return new CounterMetrics<T>(_meter.CreateCounter<T>(name, unit, description, mergedTags));
        }

        public IHistogramMetrics<T> CreateHistogram<T>(params string[] names) where T : struct
        {
            return CreateHistogram<T>(Array.Empty<KeyValuePair<string, object?>>(), names);
        }

        public IHistogramMetrics<T> CreateHistogram<T>(IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            return CreateHistogram<T>(null, null, tags, names);
        }

        public IHistogramMetrics<T> CreateHistogram<T>(string? unit, string? description, IEnumerable<KeyValuePair<string, object?>> tags, params string[] names) where T : struct
        {
            var name = MetricsNameCreator.Create(names);

            KeyValuePair<string, object?>[] mergedTags;
            if (tags.Count() != 0)
            {
                var mergedTagsTemp = new List<KeyValuePair<string, object?>>();
                mergedTagsTemp.AddRange(_commonTags);
                mergedTagsTemp.AddRange(tags);
                mergedTags = mergedTagsTemp.ToArray();
            }
            else
            {
                mergedTags = _commonTags;
            }

            // Like counters, histograms get the merged tags at the instrument level rather than
            // per recorded value.
            return new HistogramMetrics<T>(_meter.CreateHistogram<T>(name, unit, description, mergedTags));
        }

        /// <summary>
        /// Builds one measurement carrying the merged tags. Callbacks for the Measurement-returning
        /// overloads can use it to include the common tags that those overloads do not add.
        /// </summary>
        public Measurement<T> CreateMeasurement<T>(T value, IEnumerable<KeyValuePair<string, object?>> tags) where T : struct
        {
            KeyValuePair<string, object?>[] mergedTags;
            if (tags.Count() != 0)
            {
                var mergedTagsTemp = new List<KeyValuePair<string, object?>>();
                mergedTagsTemp.AddRange(_commonTags);
                mergedTagsTemp.AddRange(tags);
                mergedTags = mergedTagsTemp.ToArray();
            }
            else
            {
                mergedTags = _commonTags;
            }

            return new Measurement<T>(value, mergedTags);
        }

        #region IDisposable Support

        /// <summary>
        /// Guards Dispose, so the Meter is released at most once even when Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // The finalizer passes false and leaves the Meter alone, because managed objects
                // may already have been finalized by then.
                if (disposing)
                {
                    _meter.Dispose();
                }

                _disposedValue = true;
            }
        }

        ~MetricsFactory()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal there is nothing left for the finalizer to do, so it is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }
}
