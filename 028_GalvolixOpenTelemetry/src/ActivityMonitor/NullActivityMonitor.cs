/*
 * Implements both monitor interfaces, and every Start overload returns null. No activity is
 * created, nothing is logged and no metric is recorded, whichever overload a caller picks.
 */
using System;
using System.Collections.Generic;
namespace Galvolix.OpenTelemetry.ActivityMonitor;

/// <summary>
/// Callers get null instead of a wrapper, so code that uses the result must allow for a null
/// IActivityWrapper.
/// </summary>
internal class NullActivityMonitor : IActivityMonitor, IActivityMonitor<int>
{
    public IActivityWrapper Start()
    {
        return null;
    }

    public IActivityWrapper Start(int delta)
    {
        return null;
    }

    public IActivityWrapper Start(string key, Guid id)
    {
        return null;
    }

    public IActivityWrapper Start(int delta, string key, Guid id)
    {
        return null;
    }

    public IActivityWrapper Start(params KeyValuePair<string, object>[] tags)
    {
        return null;
    }

    public IActivityWrapper Start(string key, Guid id, params KeyValuePair<string, object>[] tags)
    {
        return null;
    }

    public IActivityWrapper Start(int value, params KeyValuePair<string, object>[] tags)
    {
        return null;
    }

    public IActivityWrapper Start(int value, string key, Guid id, params KeyValuePair<string, object>[] tags)
    {
        return null;
    }
}
