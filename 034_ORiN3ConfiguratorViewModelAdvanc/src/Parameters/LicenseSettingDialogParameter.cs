/*
 * Input for the license setting dialog: the licenses to list and an identity key.
 */
using System.Collections.Generic;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    public sealed record LicenseSettingDialogParameter(IReadOnlyCollection<IAuthLicenseInfo> Licenses, string IdentityKey);
}
