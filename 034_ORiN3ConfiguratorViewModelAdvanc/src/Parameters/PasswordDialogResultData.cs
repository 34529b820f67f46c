/*
 * Output of the password dialog, holding the entered password.
 */
namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters
{
    internal sealed record PasswordDialogResultData(string Password);
}
