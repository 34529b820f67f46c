/*
 * Runs a cancellable asynchronous invocation and lets the caller pass optional callbacks for the
 * cancelled, timed-out and faulted outcomes.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IInvocationHelper {
        Task InvokeAsync(
            Func<CancellationToken, Task> invocation,
            Action? onCanceled = null,
            Action<Exception>? onTimeout = null,
            Action<Exception>? onFaulted = null,
            CancellationToken cancellationToken = default);
    }
}
