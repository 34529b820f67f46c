/*
 * Record pairing a condition source name with its condition types.
 */
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal;

public record AuthConditionSource(string Name, ConditionType[] Types) : IAuthConditionSource;
