using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Galvolix.OpenTelemetry.Metrics;

/// <summary>
/// A histogram; the instrument's own tags are recorded with every value, before the tags of the call.
/// </summary>
public interface IHistogramMetrics<T> where T : struct
{
    void Record(T value);
    void Record(T value, KeyValuePair<string, object> tag);
    void Record(T value, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2);
    void Record(T value, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2, KeyValuePair<string, object> tag3);
    void Record(T value, ReadOnlySpan<KeyValuePair<string, object>> tags);
    void Record(T value, params KeyValuePair<string, object>[] tags);
    void Record(T value, in TagList tagList);
}
