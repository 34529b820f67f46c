/*
 * Wrapper that only carries an Activity: tags passed to AddTag or AddTags are discarded. Disposing
 * merely sets a flag, leaving the held activity undisposed and recording no metrics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace Galvolix.OpenTelemetry.ActivityWrapper;

internal class EmptyActivityWrapper : IActivityWrapper
{
    private bool _disposedValue;
    private readonly Activity _activity;

    public EmptyActivityWrapper(Activity activity)
    {
        _activity = activity;
    }
    
    /// <inheritdoc />
    public Activity GetActivity()
        => _activity;
    
    /// <inheritdoc />
    public void AddTag(KeyValuePair<string, object> tag)
    {
    }

    /// <inheritdoc />
    public void AddTags(IEnumerable<KeyValuePair<string, object>> tags)
    {
    }
    
    #region Dispose

    /// <summary>
    /// Guarded by the flag, so repeated calls are harmless; with nothing to release, the Dispose
    /// call and the finalizer end up doing the same thing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            _disposedValue = true;
        }
    }

    ~EmptyActivityWrapper()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    
    #endregion
}
