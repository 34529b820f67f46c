/*
 * Mutable authority target; Name starts empty, and Type keeps its enum default until assigned.
 */
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal;

internal class AuthorityTarget : IAuthorityTarget
{
    /// <inheritdoc />
    public AuthorityTargetType Type { get; set; }

    /// <inheritdoc />
    public string Name { get; set; } = string.Empty;
}
