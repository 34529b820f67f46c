/*
 * Result type for the license setting dialog; it holds no data.
 */
using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    internal class LicenseSettingDialogResultData : ILicenseSettingDialogResultData
    {
    }
}
