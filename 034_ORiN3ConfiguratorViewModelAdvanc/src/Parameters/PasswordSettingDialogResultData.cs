/*
 * Output of the password setting dialog, holding the new password.
 */
namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    internal record PasswordSettingDialogResultData(string NewPassword);
}
