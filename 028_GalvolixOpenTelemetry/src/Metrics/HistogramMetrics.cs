/*
 * Wraps a System.Diagnostics.Metrics Histogram so that every recorded value carries the
 * instrument's own tags, captured once at construction, in front of any caller tags. With no
 * instrument tags, each Record overload forwards its arguments unchanged. Otherwise it builds a
 * new array of exact size, fills in the instrument tags and then the caller's, and records once
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Linq;

namespace Galvolix.OpenTelemetry.Metrics;

#pragma warning disable CS0419 // Ambiguous reference in cref attribute
/// <inheritdoc cref="IHistogramMetrics{T}" />>
#pragma warning restore CS0419 // Ambiguous reference in cref attribute
internal class HistogramMetrics<T> : IHistogramMetrics<T> where T : struct
{
#pragma warning disable CS0419 // Ambiguous reference in cref attribute
    /// <inheritdoc cref="Histogram{T}" />>
#pragma warning restore CS0419 // Ambiguous reference in cref attribute
    private readonly Histogram<T> _histogram;
    /// <summary>
    /// The instrument's tags as an array, empty rather than null when the histogram has none,
    /// reused unchanged by Record(value) and the empty-span shortcut.
    /// </summary>
    private readonly KeyValuePair<string, object>[] _internalTags;
    private readonly bool _internalTagsEmpty;

    /// <inheritdoc cref="HistogramMetrics{T}(Histogram{T})" />>
    public HistogramMetrics(Histogram<T> histogram)
    {
        _histogram = histogram;
        _internalTags = _histogram.Tags?.ToArray() ?? Array.Empty<KeyValuePair<string, object>>();
        // Computed once so each call chooses between pass-through and merging with a field read.
        _internalTagsEmpty = _internalTags.Length == 0;
    }

    /// <inheritdoc />
    public void Record(T value) 
        => _histogram.Record(value, _internalTags);

    /// <inheritdoc />
    public void Record(T value, KeyValuePair<string, object> tag)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tag);
            return;
        }

        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[1 + _internalTags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;

        span[index] = tag;

        _histogram.Record(value, span); 
    }

    /// <inheritdoc />
    public void Record(T value, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tag1, tag2);
            return;
        }

        // Sized for two caller tags plus the instrument tags; with one instrument tag the layout
        // is [instrument, tag1, tag2].
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[2 + _internalTags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        span[index] = tag1;
        index++;
        span[index] = tag2;
        
        _histogram.Record(value, span);
    }

    /// <inheritdoc />
    public void Record(T value, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2, KeyValuePair<string, object> tag3)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tag1, tag2, tag3);
            return;
        }

        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[3 + _internalTags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        span[index] = tag1;
        index++;
        span[index] = tag2;
        index++;
        span[index] = tag3;
        
        _histogram.Record(value, span);
    }

    /// <inheritdoc />
    public void Record(T value, ReadOnlySpan<KeyValuePair<string, object>> tags)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tags);
            return;
        }

        // Nothing to merge, so the stored instrument array is recorded directly without
        // allocating.
        if (tags.IsEmpty)
        {
            _histogram.Record(value, _internalTags);
            return;
        }

        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        tags.CopyTo(span.Slice(index));
        index += tags.Length;
        
        _histogram.Record(value, span);
    }

    /// <inheritdoc />
    public void Record(T value, params KeyValuePair<string, object>[] tags)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tags);
            return;
        }

        // There is no empty-input shortcut here, so an empty params array still allocates and
        // copies just the instrument tags.
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        tags.CopyTo(span.Slice(index));
        index += tags.Length;
        
        _histogram.Record(value, span);
    }

    /// <inheritdoc />
    public void Record(T value, in TagList tagList)
    {
        if (_internalTagsEmpty)
        {
            _histogram.Record(value, tagList);
            return;
        }
        
        // Count sizes the array before enumeration; an empty TagList still allocates an array
        // holding only the instrument tags.
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tagList.Count]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;

        // Keeps the TagList's enumeration order, placed after the instrument tags.
        foreach (var tag in tagList)
        {
            span[index] = tag;
            index++;
        }
        
        _histogram.Record(value, span);
    }
    /// <summary>
    /// Explicit interface member forwarding to the public overload, so interface callers get the
    /// same merging.
    /// </summary>
    void IHistogramMetrics<T>.Record(T value, in TagList tagList) => Record(value, in tagList);
}
