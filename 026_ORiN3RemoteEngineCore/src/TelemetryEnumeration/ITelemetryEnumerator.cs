using ORiN3.RemoteEngine.Exceptions;

namespace ORiN3.RemoteEngine.Core.TelemetryEnumeration;

interface ITelemetryEnumerator
{
    /// <summary>
    /// Lists OpenTelemetry entries, returning the information found together with any errors
    /// collected as a pair.
    /// </summary>
    Task<(TelemetryInformation[] TelemetryInformationList, RemoteEngineException[] RemoteEngineExceptionList)> ListOpenTelemetry(CancellationToken token);
}
