/*
 * Creates a monitor for an activity kind and names; itself disposable.
 */
using System;
using System.Diagnostics;
namespace Galvolix.OpenTelemetry;

public interface IActivityMonitorFactory : IDisposable
{
    IActivityMonitor Create(ActivityKind kind, params string[] names);
}
