using System;
using System.Collections.Generic;

namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// An authority as the engine holds it.
    /// </summary>
    public interface IGetAuthoritiesResult
    {
        ActionType ActionType { get; }

        string Id { get; }

        /// <summary>
        /// The name of the authority resource.
        /// </summary>
        string Name { get; }

        DateTimeOffset CreatedDatetime { get; }

        string Version { get; }

        Dictionary<string, string> Properties { get; }

        string Comment { get; }

        IAuthorityCondition[] Conditions { get; }

        IAuthorityTarget[] Targets { get; }
    }
}
