namespace Design.ORiN3.Configurator.ViewModel.AdvancedSetting
{
    /// <summary>
    /// Result of the authority setting dialog.
    /// </summary>
    public interface IAuthoritySettingDialogResultData
    {
    }
}
