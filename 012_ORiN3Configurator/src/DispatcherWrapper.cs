/*
 * Runs callbacks on the WPF application's dispatcher, either synchronously or queued.
 */
using Design.ORiN3.Configurator;
using System.Windows;

namespace ORiN3.Configurator;

/// <summary>
/// Dispatcherをラップするクラス
/// </summary>
internal class DispatcherWrapper : IDispatcherWrapper
{
    /// <inheritdoc/>
    public void Invoke(Action callback)
    {
        // If there is no current application or dispatcher, the callback is silently skipped.
        Application.Current?.Dispatcher?.Invoke(callback);
    }

    /// <inheritdoc/>
    public void InvokeAsync(Action callback)
    {
        Application.Current?.Dispatcher?.InvokeAsync(callback);
    }
}
