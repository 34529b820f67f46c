/*
 * Handle for a started unit of work: exposes its Activity, accepts tags, and ends the work when
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace Galvolix.OpenTelemetry;

public interface IActivityWrapper : IDisposable
{
    Activity GetActivity();

    void AddTag(KeyValuePair<string, object> tag);
    void AddTags(IEnumerable<KeyValuePair<string, object>> tags);
}
