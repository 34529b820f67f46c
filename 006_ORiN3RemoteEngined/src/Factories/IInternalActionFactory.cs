/*
 * Factory with one parameterless Create method for each of the 42 action interfaces in the Actions
 * namespace. Callers get each action through it instead of building it. Because no method takes
 * arguments, any dependency an action needs must be supplied by the implementation. Whether a call
 * returns a new instance or a shared one is left to the implementation.
 */
using System.Net.Http;
using ORiN3.RemoteEngined.Actions.Interfaces;

namespace ORiN3.RemoteEngined.Factories;

internal interface IInternalActionFactory
{
	IAddEndpointAction CreateAddEndpointAction();

	IAddManualEndpointAction CreateAddManualEndpointAction();

	IAddOpenTelemetryAction CreateAddOpenTelemetryAction();

	IAddProvidersPfxAction CreateAddProvidersPfxAction();

	IAttachProviderAction CreateAttachProviderAction();

	IDeleteEndpointAction CreateDeleteEndpointAction();

	IDeleteManualEndpointAction CreateDeleteManualEndpointAction();

	IDeleteOpenTelemetryAction CreateDeleteOpenTelemetryAction();

	IDeleteProvidersPfxAction CreateDeleteProvidersPfxAction();

	IDetachProviderAction CreateDetachProviderAction();

	IGetProvidersAction CreateGetProvidersAction();

	IInstallProviderAction CreateInstallProviderAction();

	ICheckKeyAction CreateCheckKeyAction();

	IListEndpointAction CreateListEndpointAction();

	IListManualEndpointAction CreateListManualEndpointAction();

	IListOpenTelemetryAction CreateListOpenTelemetryAction();

	IListProviderPfxAction CreateListProviderPfxAction();

	/// <summary>
	/// The method name says Providers, but it returns IListProviderPathAction.
	/// </summary>
	IListProviderPathAction CreateListProvidersPathAction();

	IGetOpenTelemetryLogLevelAction CreateGetOpenTelemetryLogLevelAction();

	ISetOpenTelemetryLogLevelAction CreateSetOpenTelemetryLogLevelAction();

	/// <summary>
	/// Start and stop both return actions that stream string messages.
	/// </summary>
	IStartRemoteEngineCoreAction CreateStartRemoteEngineCoreAction();

	IStopRemoteEngineCoreAction CreateStopRemoteEngineCoreAction();

	IUninstallProviderAction CreateUninstallProviderAction();

	IGetReConfigAction CreateGetReConfigAction();

	IGetAyConfigAction CreateGetAyConfigAction();

	IGetPlDataAction CreateGetPlDataAction();

	IAddAuthorityAction CreateAddAuthorityAction();

	IUpdateAuthorityAction CreateUpdateAuthorityAction();

	IDeleteAuthorityAction CreateDeleteAuthorityAction();

	ISetAuthoritiesAction CreateSetAuthoritiesAction();

	/// <summary>
	/// The method name says PfxInfoManager, but it returns IGetPfxBinaryKeyPairsAction.
	/// </summary>
	IGetPfxBinaryKeyPairsAction CreateGetPfxInfoManagerAction();

	IGetRemoteEngineCoreStatusAction CreateGetRemoteEngineCoreStatusAction();

	IListProviderProcessAction CreateListProviderProcessAction();

	IReadRunningFileAction CreateReadRunningFileAction();

	IChangePasswordAction CreateChangePasswordAction();

	ICheckPasswordAction CreateCheckPasswordAction();

	/// <summary>
	/// The doubled Create is part of the name, because the action itself is CreateMachineId.
	/// </summary>
	ICreateMachineIdAction CreateCreateMachineIdAction();

	/// <summary>
	/// The method name says Activation, but it returns IActivateLicenseAction.
	/// </summary>
	IActivateLicenseAction CreateActivationLicenseAction();

	IDeactivateLicenseAction CreateDeactivateLicenseAction();

	IDeleteLicenseAction CreateDeleteLicenseAction();

	IResetAction CreateResetAction();

	ISendLicenseInfoAction CreateSendLicenseInfoAction();

}
