/*
 * Checks the core's telemetry instruments by listening to them directly. Each metrics test gives
 * its meter a name made unique by a fresh GUID and attaches a Recorder to it, so instruments from
 * other tests never reach that Recorder's list. The Recorder stores every int, long or double
 * measurement as a double with its tags. Counters and durations appear as soon as a monitor call
 * runs, while observable gauges appear only after Recorder.Collect. The sampler test needs no
 * listener and checks each decision in call order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Linq;
using Galvolix.OpenTelemetry;
using Galvolix.OpenTelemetry.GalvolixSampler;
using OpenTelemetry.Trace;
using Xunit;

namespace ORiN3.Suite.Tests.OpenTelemetry
{
    /// <summary>
    /// The instruments the core's services and its process metrics go through.
    /// </summary>
    public class MonitorAndMetricsTests
    {
        /// <summary>
        /// Collects what instruments of one meter record.
        /// </summary>
        private sealed class Recorder : IDisposable
        {
            private readonly MeterListener _listener = new();
            /// <summary>
            /// Each entry is the instrument name, the value widened to double and a copy of the
            /// tags; the copy is needed because the callback's tag span cannot be kept after the
            /// callback returns.
            /// </summary>
            public List<(string Instrument, double Value, KeyValuePair<string, object>[] Tags)> Values { get; } = new();

            public Recorder(string meterName)
            {
                _listener.InstrumentPublished = (instrument, listener) =>
                {
                    // Only instruments of this meter are enabled, so instruments of other meters
                    // in the same process are ignored.
                    if (instrument.Meter.Name == meterName)
                    {
                        listener.EnableMeasurementEvents(instrument);
                    }
                };
                // There is one callback for each measurement type the instruments use;
                // measurements of a type with no callback are not recorded.
                _listener.SetMeasurementEventCallback<int>((i, v, t, _) => Values.Add((i.Name, v, t.ToArray())));
                _listener.SetMeasurementEventCallback<long>((i, v, t, _) => Values.Add((i.Name, v, t.ToArray())));
                _listener.SetMeasurementEventCallback<double>((i, v, t, _) => Values.Add((i.Name, v, t.ToArray())));
                // Start comes after the callbacks are set, so instruments that are already
                // published are offered to InstrumentPublished with the filter in place.
                _listener.Start();
            }

            /// <summary>
            /// Observable instruments report only when polled, and each call adds one reading for
            /// each enabled observable instrument.
            /// </summary>
            public void Collect() => _listener.RecordObservableInstruments();

            public void Dispose() => _listener.Dispose();
        }

        [Fact]
        public void ServiceCallMonitorCountsAndTimesEachCall()
        {
            var meterName = "orin3.test." + Guid.NewGuid().ToString("N");
            using var recorder = new Recorder(meterName);
            using var factory = new ActivityMonitorFactory(meterName, "1.0.0",
                new[] { new KeyValuePair<string, object?>("service.name", "core") });

            var monitor = factory.Create(ActivityKind.Server, "WakeupProvider");
            using (monitor.Start())
            {
            }
            using (monitor.Start(3, new KeyValuePair<string, object>("provider", "p1")))
            {
            }

            // The plain Start counts 1 and Start(3, ...) counts 3, so the counter values are 1 and
            // then 3, in call order.
            var counts = recorder.Values.Where(x => x.Instrument == "wakeup_provider_total").ToArray();
            Assert.Equal(new[] { 1.0, 3.0 }, counts.Select(x => x.Value));
            // The instrument's common tags come first, then the call's tags.
            Assert.Equal(new[] { "service.name", "provider" }, counts[1].Tags.Select(x => x.Key));
            // Each of the two calls records one duration, and no duration is negative.
            Assert.Equal(2, recorder.Values.Count(x => x.Instrument == "wakeup_provider_duration_seconds" && x.Value >= 0));
        }

        [Fact]
        public void DisposedFactoryRecordsNothing()
        {
            var factory = new ActivityMonitorFactory("orin3.test." + Guid.NewGuid().ToString("N"), "1.0.0");
            factory.Dispose();
            // After Dispose the monitor records nothing and hands out no wrapper, which
            // "using var" accepts.
            Assert.Null(factory.Create(ActivityKind.Server, "Ping").Start());
        }

        [Fact]
        public void ObservableGaugeIsReadAtCollectionWithCommonTags()
        {
            var meterName = "orin3.test." + Guid.NewGuid().ToString("N");
            using var recorder = new Recorder(meterName);
            IMetricsFactory factory = new MetricsFactory(meterName, "1.0.0", new[] { new KeyValuePair<string, object?>("host", "h1") });
            // The gauge reads this captured local at each collection, so the value changed between
            // the two collections is reported as 100 and then 250.
            var memory = 100L;
            factory.CreateObservableGauge(() => memory, "orin3_remoteengine_memory_bytes");

            recorder.Collect();
            memory = 250L;
            recorder.Collect();

            var values = recorder.Values.Where(x => x.Instrument == "orin3_remoteengine_memory_bytes").ToArray();
            Assert.Equal(new[] { 100.0, 250.0 }, values.Select(x => x.Value));
            // The gauge adds no tags of its own, so only the factory's common tag is attached.
            Assert.All(values, x => Assert.Equal("host", Assert.Single(x.Tags).Key));
            Assert.Throws<ArgumentException>(() => factory.CreateCounter<int>(""));
        }

        [Fact]
        public void ThrottlingSamplerSamplesOneRootSpanInN()
        {
            var sampler = new ThrottlingSampler(3);
            var root = new SamplingParameters(default, ActivityTraceId.CreateRandom(), "call", ActivityKind.Server);
            // With a limit of 3, the first root span of each group of three is sampled: calls 0
            // and 3 of the six.
            var decisions = Enumerable.Range(0, 6).Select(_ => sampler.ShouldSample(root).Decision).ToArray();
            Assert.Equal(new[]
            {
                SamplingDecision.RecordAndSample, SamplingDecision.Drop, SamplingDecision.Drop,
                SamplingDecision.RecordAndSample, SamplingDecision.Drop, SamplingDecision.Drop,
            }, decisions);

            // Other spans follow the parent's recorded flag.
            var recordedParent = new ActivityContext(ActivityTraceId.CreateRandom(), ActivitySpanId.CreateRandom(), ActivityTraceFlags.Recorded);
            var child = new SamplingParameters(recordedParent, recordedParent.TraceId, "child", ActivityKind.Client);
            Assert.Equal(SamplingDecision.RecordAndSample, sampler.ShouldSample(child).Decision);
            // This client span has a default parent whose recorded flag is unset, so it is
            // dropped.
            Assert.Equal(SamplingDecision.Drop, sampler.ShouldSample(new SamplingParameters(default, ActivityTraceId.CreateRandom(), "child", ActivityKind.Client)).Decision);

            Assert.Throws<ArgumentException>(() => new ThrottlingSampler(0));
        }
    }
}
