/*
 * Input for the authorization condition dialog: the conditions that can be chosen and the current
 * ones.
 */
using Design.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    internal sealed record AuthorizationConditionDialogParameter(
        IAuthConditionSource[] AvailableConditions,
        AuthConditionData[] Conditions);
}
