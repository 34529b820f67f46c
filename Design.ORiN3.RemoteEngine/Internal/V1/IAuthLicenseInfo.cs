using System.Collections.Generic;

namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// A licence the engine holds.
    /// </summary>
    public interface IAuthLicenseInfo
    {
        string Name { get; }

        /// <summary>
        /// Display names by culture name.
        /// </summary>
        Dictionary<string, string> DisplayName { get; }

        string LicenseId { get; }

        string ExpirationDatetime { get; }

        bool IsPerpetual { get; }

        string[] Targets { get; }

        bool IsActivated { get; }

        string DeactivationKey { get; }

        bool IsDeactivatable { get; }
    }
}
