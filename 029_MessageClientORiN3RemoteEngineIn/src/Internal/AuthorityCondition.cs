/*
 * Mutable authority condition with settable type, name and value.
 */
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal;

/// <summary>
/// Value starts as the IPv4 loopback address, and Name starts as empty.
/// </summary>
internal class AuthorityCondition : IAuthorityCondition
{
    /// <inheritdoc />
    public ConditionType Type { get; set; }

    /// <inheritdoc />
    public string Name { get; set; } = string.Empty;

    /// <inheritdoc />
    public string Value { get; set; } = "127.0.0.1";

}
