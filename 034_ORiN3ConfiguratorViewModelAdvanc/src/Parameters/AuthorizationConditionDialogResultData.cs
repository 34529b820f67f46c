/*
 * Output of the authorization condition dialog: the resulting condition array.
 */
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    internal sealed record AuthorizationConditionDialogResultData(AuthConditionData[] Conditions);
}
