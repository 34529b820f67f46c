/*
 * Contract for stopping the application through one parameterless, synchronous call.
 */
namespace ORiN3.RemoteEngine.Core.Lifetime;

internal interface IApplicationStopper
{
    void Stop();
}
