/*
 * Publishes three process gauges through the injected metrics factory: CPU usage ratio, working
 * set bytes and private memory bytes. StartSendingMetrics registers each gauge once, handing the
 * factory a callback that reads the current value. The CPU reading comes from a helper object, and
 * the two memory readings come from the current process.
 */
using Galvolix.OpenTelemetry;
using System.Diagnostics;

namespace ORiN3.RemoteEngine.Core
{
    /// <summary>
    /// RemoteEngineの計装関連を実装するクラス
    /// </summary>
    internal class RemoteEngineMetrics
    {
        /// <summary>
        /// メトリクスを作成するメトリクスファクトリ
        /// </summary>
        private readonly IMetricsFactory _metricsFactory;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteEngineMetrics(IMetricsFactory metricsFactory)
        {
            _metricsFactory = metricsFactory;
        }

        /// <summary>
        /// メトリクスの出力を開始する
        /// </summary>
        public void StartSendingMetrics()
        {
            StartCpuUsageMetrics("orin3_remoteengine_cpu_usage_ratio");
            StartMemoryUsageMetrics("orin3_remoteengine_memory_bytes");
            StartPrivateMemoryUsageMetrics("orin3_remoteengine_private_memory_bytes");
        }

        private void StartCpuUsageMetrics(string metricsName)
        {
            // The helper instance stays alive through the GetCurrentValue delegate handed to the
            // factory, so its state persists for as long as that delegate is held.
            var _provider = new Galvolix.OpenTelemetry.Metrics.Helper.ProcessorUsage();
            _metricsFactory.CreateObservableGauge<double>(_provider.GetCurrentValue, metricsName);
        }

        private void StartMemoryUsageMetrics(string metricsName)
        {
            _metricsFactory.CreateObservableGauge(() =>
            {
                // A new Process object is taken on each call and disposed afterwards, so the value
                // is read fresh each time rather than from an earlier cached snapshot.
                using var current = Process.GetCurrentProcess();
                return current.WorkingSet64;
            }, metricsName);
        }

        private void StartPrivateMemoryUsageMetrics(string metricsName)
        {
            _metricsFactory.CreateObservableGauge(() =>
            {
                using var current = Process.GetCurrentProcess();
                // Private bytes exclude memory shared with other processes, unlike the working set
                // gauge above.
                return current.PrivateMemorySize64;
            }, metricsName);
        }
    }
}
