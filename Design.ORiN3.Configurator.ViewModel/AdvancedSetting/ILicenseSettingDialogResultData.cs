namespace Design.ORiN3.Configurator.ViewModel.AdvancedSetting
{
    /// <summary>
    /// Result of the licence setting dialog.
    /// </summary>
    public interface ILicenseSettingDialogResultData
    {
    }
}
