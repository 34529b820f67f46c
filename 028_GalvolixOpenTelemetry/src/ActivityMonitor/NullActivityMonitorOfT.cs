/*
 * Generic counterpart of the null monitor for any struct delta type: all four Start overloads
 * ignore their arguments and return null instead of a wrapper.
 */
using System;
using System.Collections.Generic;
namespace Galvolix.OpenTelemetry.ActivityMonitor;

internal class NullActivityMonitor<T> : IActivityMonitor<T> where T : struct
{
    public IActivityWrapper Start(T delta) => null;

    public IActivityWrapper Start(T delta, string key, Guid id) => null;

    public IActivityWrapper Start(T delta, params KeyValuePair<string, object>[] tags) => null;

    public IActivityWrapper Start(T delta, string key, Guid id, params KeyValuePair<string, object>[] tags) => null;
}
