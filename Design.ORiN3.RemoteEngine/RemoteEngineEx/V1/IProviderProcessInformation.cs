using System;

namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// A running provider process.
    /// </summary>
    public interface IProviderProcessInformation
    {
        /// <summary>
        /// The id TerminateProviderAsync takes.
        /// </summary>
        Guid Id { get; }

        string? Name { get; }

        string? Version { get; }

        int Pid { get; }

        string? CreatedTime { get; }

        /// <summary>
        /// The endpoints the provider was asked to listen on.
        /// </summary>
        string[] EndPoints { get; }

        string? InstallPath { get; }

        string? ProviderId { get; }

        /// <summary>
        /// The endpoints the provider actually listens on.
        /// </summary>
        string[] ActualEndPoints { get; }
    }
}
