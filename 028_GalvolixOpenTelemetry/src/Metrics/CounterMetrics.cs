/*
 * Wraps a System.Diagnostics.Metrics Counter so that every measurement carries the instrument's
 * own tags, read once at construction, ahead of any tags the caller supplies. When the instrument
 * has no tags, each Add overload passes the caller's arguments straight through. Otherwise it
 * allocates a fresh array sized for both sets, copies the instrument tags first and the caller's
 * after, and adds once with that array. The empty flag is computed once, so the check on each call
 * is a field read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Linq;

namespace Galvolix.OpenTelemetry.Metrics;

#pragma warning disable CS0419 // Ambiguous reference in cref attribute
/// <inheritdoc cref="ICounterMetrics{T}" />>
#pragma warning restore CS0419 // Ambiguous reference in cref attribute
internal class CounterMetrics<T> : ICounterMetrics<T> where T : struct
{
#pragma warning disable CS0419 // Ambiguous reference in cref attribute
    /// <inheritdoc cref="Counter{T}" />>
#pragma warning restore CS0419 // Ambiguous reference in cref attribute
    private readonly Counter<T> _counter;
    /// <summary>
    /// Snapshot of the counter's own tags, prepended to every measurement and fixed for the life of
    /// this object.
    /// </summary>
    private readonly KeyValuePair<string, object>[] _internalTags;
    private readonly bool _internalTagsEmpty;

    /// <inheritdoc cref="CounterMetrics{T}(Counter{T})" />>
    public CounterMetrics(Counter<T> counter)
    {
        _counter = counter;
        // A counter with no tags yields an empty array here rather than null, so Add(delta) and
        // the length checks can use it directly.
        _internalTags = _counter.Tags?.ToArray() ?? Array.Empty<KeyValuePair<string, object>>();
        _internalTagsEmpty = _internalTags.Length == 0;
    }

    /// <inheritdoc />
    public void Add(T delta) 
        => _counter.Add(delta, _internalTags);

    /// <inheritdoc />
    public void Add(T delta, KeyValuePair<string, object> tag)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tag);
            return;
        }

        // Example: with two instrument tags the array has three slots, instrument tags at 0 and 1
        // and the caller's tag at 2.
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[1 + _internalTags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;

        span[index] = tag;

        _counter.Add(delta, span); 
    }

    /// <inheritdoc />
    public void Add(T delta, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tag1, tag2);
            return;
        }

        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[2 + _internalTags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        span[index] = tag1;
        index++;
        span[index] = tag2;
        
        _counter.Add(delta, span);
    }

    /// <inheritdoc />
    public void Add(T delta, KeyValuePair<string, object> tag1, KeyValuePair<string, object> tag2, KeyValuePair<string, object> tag3)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tag1, tag2, tag3);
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
        
        _counter.Add(delta, span);
    }

    /// <inheritdoc />
    public void Add(T delta, ReadOnlySpan<KeyValuePair<string, object>> tags)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tags);
            return;
        }

        // Caller tags are empty but instrument tags are present, so the stored array is passed as
        // it is and no new array is allocated.
        if (tags.IsEmpty)
        {
            _counter.Add(delta, _internalTags);
            return;
        }

        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        tags.CopyTo(span.Slice(index));
        index += tags.Length;
        
        _counter.Add(delta, span);
    }

    /// <inheritdoc />
    public void Add(T delta, params KeyValuePair<string, object>[] tags)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tags);
            return;
        }

        // Unlike the span overload there is no empty-input shortcut; an empty params array
        // produces a fresh copy holding just the instrument tags.
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tags.Length]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;
        
        tags.CopyTo(span.Slice(index));
        index += tags.Length;
        
        _counter.Add(delta, span);
    }

    /// <inheritdoc />
    public void Add(T delta, in TagList tagList)
    {
        if (_internalTagsEmpty)
        {
            _counter.Add(delta, tagList);
            return;
        }

        // TagList.Count is known before enumerating, so the array is sized exactly; the foreach
        // then fills the slots after the instrument tags in the list's order.
        if (tagList.Count == 0)
        {
            _counter.Add(delta, _internalTags);
            return;
        }
        
        var span = new Span<KeyValuePair<string, object>>(new KeyValuePair<string, object>[_internalTags.Length + tagList.Count]);
        var index = 0;
        _internalTags.CopyTo(span.Slice(index));
        index += _internalTags.Length;

        foreach (var tag in tagList)
        {
            span[index] = tag;
            index++;
        }
        
        _counter.Add(delta, span);
    }
    /// <summary>
    /// Routes the interface's in-parameter member to the public overload so both call paths share
    /// the merging above.
    /// </summary>
    void ICounterMetrics<T>.Add(T delta, in TagList tagList) => Add(delta, in tagList);
}
