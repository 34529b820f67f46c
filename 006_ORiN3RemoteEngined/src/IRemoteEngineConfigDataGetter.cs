using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined;

/// <summary>
/// Read only version
/// </summary>
internal interface IRemoteEngineConfigDataGetter
{
	/// <summary>
	/// Read-only view of the configuration data, filled in through the editable counterpart.
	/// </summary>
	public RemoteEngineConfigData RemoteEngineConfigData { get; }
}
