/*
 * Write-only setters through which a holder receives the configuration data and the PFX info
 * manager.
 */
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Data;

internal interface IRemoteEngineConfigsEditable
{
	public RemoteEngineConfigData RemoteEngineConfigData { set; }

	public IPfxInfoManager PfxInfoManager { set; }
}
