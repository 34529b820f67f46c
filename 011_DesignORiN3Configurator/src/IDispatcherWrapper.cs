using System;

namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// Runs actions on the UI thread, waiting (Invoke) or not (InvokeAsync).
    /// </summary>
    public interface IDispatcherWrapper
    {
        void Invoke(Action callback);
        void InvokeAsync(Action callback);
    }
}
