using System.Diagnostics.CodeAnalysis;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.ViewModel.RemoteEngineService
{
    /// <summary>
    /// Shows the remote engine's dialogs: its settings, its logs, the system log, the provider configuration
    /// and the provider processes.
    /// </summary>
    public interface IRemoteEngineDialogService
    {
        /// <summary>
        /// Returns true when the dialog closed with OK; <paramref name="resultData"/> then holds the edited data.
        /// </summary>
        bool ShowRemoteEngineSettingDialog(IId<IORiN3Data> dataId, [NotNullWhen(true)] out IORiN3Data? resultData);

        void ShowRemoteEngineLogDialog();

        void ShowSystemLogDialog();

        void ShowProviderConfigurationDialog();

        void ShowProviderProcessesDialog();
    }
}
