using Microsoft.Extensions.Configuration;

namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// Runs an operation with its own time limit and routes its end to the callbacks: cancelled by the
    /// caller's token, timed out, or failed. A callback that is not given leaves that end silent.
    /// </summary>
    internal class InvocationHelper : IInvocationHelper
    {
        private readonly int _timeoutMilliseconds;

        public InvocationHelper(IConfiguration configuration)
        {
            // The same limit as the package configuration handler's: the package-specific one, then the
            // shared default, then 60 seconds.
            _timeoutMilliseconds =
                configuration.GetValue<int?>("Application:TimeoutMilliseconds:PackageConfiguration")
                ?? configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default")
                ?? 60 * 1000;
        }

        public async Task InvokeAsync(
            Func<CancellationToken, Task> invocation,
            Action? onCanceled = null,
            Action<Exception>? onTimeout = null,
            Action<Exception>? onFaulted = null,
            CancellationToken cancellationToken = default)
        {
            using var timeout = new CancellationTokenSource(_timeoutMilliseconds);
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeout.Token);
            try
            {
                await invocation(linked.Token).ConfigureAwait(false);
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
                onCanceled?.Invoke();
            }
            catch (Exception ex) when (timeout.IsCancellationRequested)
            {
                onTimeout?.Invoke(new TimeoutException($"The operation did not end within {_timeoutMilliseconds} ms.", ex));
            }
            catch (Exception ex)
            {
                onFaulted?.Invoke(ex);
            }
        }
    }
}
