using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Galvolix.OpenTelemetry.Metrics;

/// <summary>
/// A counter; the instrument's own tags are recorded with every value, before the tags of the call.
/// </summary>
public interface ICounterMetrics<T> where T : struct
{
    void Add(T delta);
    void Add(T delta, KeyValuePair<string, object> tag);
    void Add(T delta, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2);
    void Add(T delta, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2, KeyValuePair<string, object> tag3);
    void Add(T delta, ReadOnlySpan<KeyValuePair<string, object>> tags);
    void Add(T delta, params KeyValuePair<string, object>[] tags);
    void Add(T delta, in TagList tagList);
}
