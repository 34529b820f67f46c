using Galvolix.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Galvolix.OpenTelemetry
{
    /// <summary>
    /// Builds timed monitors whose span, call counter and duration histogram share one snake_case
    /// name; tracing failures never reach the caller.
    /// </summary>
    public class ActivityMonitorFactory : IActivityMonitorFactory, IDisposable
    {
        private ActivitySource? _activitySource;
        private readonly MetricsFactory? _metricsFactory;

        public ActivityMonitorFactory(string name, string version)
            : this(name, version, Array.Empty<KeyValuePair<string, object?>>())
        {
        }

        /// <summary>
        /// An empty name or version throws before anything is built; a failure while building the
        /// source or meter is swallowed and leaves the factory in its no-op state.
        /// </summary>
        public ActivityMonitorFactory(string name, string version, IEnumerable<KeyValuePair<string, object?>> tags)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(nameof(name));
            }

            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException(nameof(version));
            }

            try
            {
                _activitySource = new ActivitySource(name, version);

                _metricsFactory = new MetricsFactory(name, version, tags);
            }
            catch
            {
                //The reason why not throw the exception here is this KERNEL design shouldn't break anything because of the OpenTracing is being failed.
            }
        }

        public IActivityMonitor Create(ActivityKind kind, params string[] names)
        {
            // Either field being null means construction failed or Dispose ran, so callers get a
            // monitor that records nothing instead of an exception.
            if (_activitySource == null || _metricsFactory == null)
            {
                return new ActivityMonitor.NullActivityMonitor();
            }

            // For example, names "Order" and "Save" become "order_save", giving instruments
            // "order_save_total" and "order_save_duration_seconds".
            var name = MetricsNameCreator.Create(names);

            // The span is started lazily through the delegate, and the null check there covers a
            // Dispose that runs after this monitor was created.
            return new ActivityMonitor.TimeRecordActivityMonitor(
                () => _activitySource?.StartActivity(name, kind),
                name,
                _metricsFactory.CreateCounter<int>(name + "_total"),
                _metricsFactory.CreateHistogram<double>(name + "_duration_seconds"));
        }

        /// <summary>
        /// Each part is disposed in its own try so a failure in one still lets the other be
        /// released.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _activitySource?.Dispose();

                // Clearing the source makes later Create calls return the no-op monitor.
                _activitySource = null;
            }
            catch
            {
                //The reason why not throw the exception here is this KERNEL design shouldn't break anything because of the OpenTracing is being failed.
            }

            try
            {
                _metricsFactory?.Dispose();
            }
            catch
            {
                //The reason why not throw the exception here is this KERNEL design shouldn't break anything because of the OpenTracing is being failed.
            }
        }
    }
}
