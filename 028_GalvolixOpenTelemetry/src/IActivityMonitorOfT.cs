/*
 * Contract for starting a monitored unit of work with a delta of type T, optionally with an id
 * under a tag key and extra tags.
 */
using System;
using System.Collections.Generic;
namespace Galvolix.OpenTelemetry;

public interface IActivityMonitor<T>
{
    IActivityWrapper Start(T delta);
    
    IActivityWrapper Start(T delta, string key, Guid id);
    IActivityWrapper Start(T delta, params KeyValuePair<string, object>[] tags);
    IActivityWrapper Start(T delta, string key, Guid id, params KeyValuePair<string, object>[] tags);
}
