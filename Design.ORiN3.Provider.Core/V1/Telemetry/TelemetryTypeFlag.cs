using System;

namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// The signals an endpoint receives; combine with |.
    /// </summary>
    [Flags]
    public enum TelemetryTypeFlag
    {
        None = 0,
        Log = 1,

        // The same signal under the name some callers use. Declared before Metrics so that the
        // name of the value (ToString) is Metrics.
        Metric = 2,

        Metrics = 2,
        Trace = 4,
        All = Log | Metrics | Trace,
    }
}
