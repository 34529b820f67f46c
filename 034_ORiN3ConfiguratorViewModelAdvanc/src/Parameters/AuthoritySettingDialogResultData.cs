/*
 * Result type for the authority setting dialog; it carries no data beyond implementing its
 * interface.
 */
using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    public sealed class AuthoritySettingDialogResultData : IAuthoritySettingDialogResultData
    {
        public AuthoritySettingDialogResultData()
        {
        }
    }
}
