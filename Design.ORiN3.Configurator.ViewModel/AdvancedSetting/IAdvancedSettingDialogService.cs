using System;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.ViewModel.AdvancedSetting
{
    /// <summary>
    /// Shows the remote engine's authority and licence settings (after the password has been asked or set).
    /// </summary>
    public interface IAdvancedSettingDialogService
    {
        IAuthoritySettingDialogResultData ShowAuthoritySettingDialog(Uri uri, X509Certificate2 cert);

        ILicenseSettingDialogResultData ShowLicenseSettingDialog(Uri uri, X509Certificate2 cert);
    }
}
