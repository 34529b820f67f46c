/*
 * Opens the telemetry proxy setting dialog modally through Prism's dialog service and returns the
 * TelemetryProxyResult the dialog passes back under the key "TelemetryProxyResult".
 */
using Design.ORiN3.Configurator;
using Prism.Services.Dialogs;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Dialogs
{
    internal class TelemetryProxySettingDialogService : ITelemetryProxySettingDialogService
    {
        private IDialogService dm;

        public TelemetryProxySettingDialogService(IDialogService dialogService)
        {
            this.dm = dialogService;
        }

        public void Show(IDialogParameters parameters, out ITelemetryProxySettingResult result)
        {
            // These defaults (no proxy, empty strings, gRPC) are the result if the dialog callback
            // never replaces them.
            TelemetryProxyResult param = new(string.Empty, new(ProxySetting.NoProxy, string.Empty), string.Empty, TelemetryProtocolType.Grpc);
            dm.ShowDialog("TelemetryProxySettingDialog", parameters, dialogResult =>
            {
                param = dialogResult.Parameters.GetValue<TelemetryProxyResult>("TelemetryProxyResult");
            }, "ModalWindow");
            // ShowDialog blocks until the modal window closes, so param already holds the dialog's
            // value here.
            result = param;
        }
    }
}
