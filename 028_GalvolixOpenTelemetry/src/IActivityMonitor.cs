/*
 * Monitor contract that adds delta-less Start overloads, which the time-recording monitor treats
 * as a delta of 1, on top of the int-delta ones.
 */
using System;
using System.Collections.Generic;
namespace Galvolix.OpenTelemetry;

public interface IActivityMonitor : IActivityMonitor<int>
{
    IActivityWrapper Start();
    IActivityWrapper Start(params KeyValuePair<string, object>[] tags);
    
    IActivityWrapper Start(string key, Guid id);
    IActivityWrapper Start(string key, Guid id, params KeyValuePair<string, object>[] tags);
}
