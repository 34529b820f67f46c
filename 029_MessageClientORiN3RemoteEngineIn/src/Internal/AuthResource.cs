using Design.ORiN3.RemoteEngine.Internal.V1;
using System.Collections.Generic;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal;

/// <inheritdoc />
public record AuthResource(string Name, Dictionary<string, string> DisplayName, string[] Methods, IAuthConditionSource[] Conditions, bool CanSelectTarget) : IAuthResource;
