/*
 * Opens the remote-engine dialogs of the configurator and turns their outcomes into warnings or
 * error messages. The settings dialog is shown directly through Prism's dialog service and reports
 * back whether the user confirmed, along with the edited data. The log, system-log and
 * provider-process dialogs first fetch their data through the helper, which runs the remote call
 * behind a busy dialog. An OK result opens the matching modal dialog with that data, an Abort
 * result shows an error box and logs the exception carried in the result's parameters, and any
 * other result does nothing. Provider configuration is handed straight to its own dialog service.
 */
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.ProviderConfiguration;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using Prism.Services.Dialogs;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService
{
    internal class RemoteEngineDialogService : IRemoteEngineDialogService
    {
        private readonly ILogger<RemoteEngineDialogService> _logger;
        private readonly IDialogService _dialogService;
        private readonly IProviderConfigurationDialogService _providerConfigurationDialog;
        private readonly IRemoteEngineDialogServiceHelper _remoteEngineDialogServiceHelper;
        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;

        public RemoteEngineDialogService(ILogger<RemoteEngineDialogService> logger,
            IDialogService dialogService,
            IProviderConfigurationDialogService providerConfigurationDialog,
            IRemoteEngineDialogServiceHelper remoteEngineDialogServiceHelper,
            IORiN3ConfiguratorMessageBoxService messageBoxService)
        {
            _logger = logger;
            _dialogService = dialogService;
            _providerConfigurationDialog = providerConfigurationDialog;
            _remoteEngineDialogServiceHelper = remoteEngineDialogServiceHelper;
            _messageBoxService = messageBoxService;
        }

        /// <summary>
        /// Returns true only when the dialog closed with OK. The id goes in under the "IId" key and
        /// the edited data comes back under "IORiN3Data", so the dialog's view model must use those
        /// same key names.
        /// </summary>
        public bool ShowRemoteEngineSettingDialog(IId<Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.IORiN3Data> dataId, [NotNullWhen(true)] out Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.IORiN3Data? resultData)
        {
            var parameters = new DialogParameters()
            {
                    { "IId", dataId }
            };
            var result = false;
            Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.IORiN3Data? dialogResultData = null;
            // Prism's ShowDialog is modal and runs the callback when the dialog closes, so result
            // and dialogResultData are already set when the lines below read them.
            _dialogService.ShowDialog("RemoteEngineSettingDialog", parameters, dialogResult =>
            {
                result = dialogResult.Result == ButtonResult.OK;
                dialogResultData = dialogResult.Parameters.GetValue<Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.IORiN3Data>("IORiN3Data");
            });
            // resultData is assigned on every path, cancel included, because an out parameter must
            // be set before returning.
            resultData = dialogResultData;

            if (!result)
            {
                return result;
            }
            // The NotNullWhen(true) contract depends on the dialog returning data whenever it
            // closes with OK; this assertion checks that in debug builds only.
            Debug.Assert(resultData is not null);

            // A certificate file path without a loaded certificate only raises a warning. The
            // method still returns true, so the caller keeps the settings.
            if (!string.IsNullOrEmpty(resultData.CertificateFile) && resultData.Certificate == null)
            {
                _messageBoxService.ShowWarning(Resources.Message_InvalidClientCertificateSetting);
            }
            return result;
        }

        /// <summary>
        /// Any result other than OK or Abort shows nothing at all.
        /// </summary>
        public void ShowRemoteEngineLogDialog()
        {
            var (dialogResult, configs) = _remoteEngineDialogServiceHelper.GetProviderConfigs();
            if (dialogResult.Result == ButtonResult.OK)
            {
                ShowRemoteEngineLogDialog(configs);
            }
            else if (dialogResult.Result == ButtonResult.Abort)
            {
                ShowConnectionErrorMessage(dialogResult);
            }
        }

        public void ShowSystemLogDialog()
        {
            var (dialogResult, systemLogParameters) = _remoteEngineDialogServiceHelper.GetSystemLogInformation();
            if (dialogResult.Result == ButtonResult.OK)
            {
                ShowSystemLogDialog(systemLogParameters);
            }
            else if (dialogResult.Result == ButtonResult.Abort)
            {
                // The helper throws NotSupportedException when the remote OS is neither Windows
                // nor Linux. That message already explains the cause, so it is shown instead of
                // the generic connection-failed text.
                var ex = dialogResult.Parameters.GetData<Exception>();
                if (ex is NotSupportedException)
                {
                    ShowErrorMessage(dialogResult, ex.Message);
                }
                else
                {
                    ShowConnectionErrorMessage(dialogResult);
                }
            }
        }

        public void ShowProviderConfigurationDialog()
        {
            _providerConfigurationDialog.Show();
        }

        public void ShowProviderProcessesDialog()
        {
            var (dialogResult, processes) = _remoteEngineDialogServiceHelper.GetProviderProcesses();
            if (dialogResult.Result == ButtonResult.OK)
            {
                ShowProviderProcessesDialog(processes);
            }
            else if (dialogResult.Result == ButtonResult.Abort)
            {
                ShowConnectionErrorMessage(dialogResult);
            }
        }

        /// <summary>
        /// Shows the shared connection-failed text for an Abort result.
        /// </summary>
        private void ShowConnectionErrorMessage(IDialogResult result)
        {
            ShowErrorMessage(result, Resources.Message_ConnectionFailed);
        }

        /// <summary>
        /// Shows the message to the user, then logs the exception stored in the result's
        /// parameters. Every Abort path therefore expects that exception to be present.
        /// </summary>
        private void ShowErrorMessage(IDialogResult result, string message)
        {
            _messageBoxService.ShowError(message);
            var ex = result.Parameters.GetData<Exception>();
            _logger.LogError(ex, ex.Message);
        }

        /// <summary>
        /// Each wrapper puts its data under the key constant exposed by the receiving view model,
        /// so the writer and the reader of the key stay in step.
        /// </summary>
        private void ShowRemoteEngineLogDialog(List<ORiN3.Provider.Config.ORiN3ProviderConfig> configs)
        {
            var parameters = new DialogParameters()
            {
                    { RemoteEngineLogDialogViewModel.ParameterKey, configs }
            };
            ShowDialog("RemoteEngineLogDialog", parameters);
        }

        private void ShowSystemLogDialog(SystemLogDialogParameters systemLogParameters)
        {
            var parameters = new DialogParameters()
            {
                    { SystemLogDialogViewModel.ParameterKey, systemLogParameters }
            };
            ShowDialog("SystemLogDialog", parameters);
        }

        private void ShowProviderProcessesDialog(List<Design.ORiN3.RemoteEngineEx.V1.IProviderProcessInformation> processes)
        {
            var parameters = new DialogParameters()
            {
                { ProviderProcessesDialogViewModel.ParameterKey, processes }
            };
            ShowDialog("ProviderProcessesDialog", parameters);
        }

        private void ShowDialog(string dialog, DialogParameters parameters)
        {
            // Opens the named dialog in the window registered as "ModalWindow". The close callback
            // is empty because these dialogs return nothing the caller uses.
            _dialogService.ShowDialog(dialog, parameters, _ => { }, "ModalWindow");
        }
    }
}
