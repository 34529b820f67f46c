/*
 * Immutable input for the authority setting dialog: the authorities, auth resources and provider
 * configurations to show, plus a password string.
 */
using System.Collections.Generic;
using Design.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Provider.Config;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    public sealed record AuthoritySettingDialogParameter(
        IReadOnlyCollection<IGetAuthoritiesResult> Authorities,
        IReadOnlyCollection<IAuthResource> AuthResources,
        IReadOnlyCollection<ORiN3ProviderConfig> ProviderConfigs,
        string Password);
}
