using System.Collections.Generic;

namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// A resource authorities can be set for.
    /// </summary>
    public interface IAuthResource
    {
        string Name { get; }

        /// <summary>
        /// Display names by culture name.
        /// </summary>
        Dictionary<string, string> DisplayName { get; }

        string[] Methods { get; }

        IAuthConditionSource[] Conditions { get; }

        /// <summary>
        /// True when the authority can be limited to chosen providers.
        /// </summary>
        bool CanSelectTarget { get; }
    }
}
