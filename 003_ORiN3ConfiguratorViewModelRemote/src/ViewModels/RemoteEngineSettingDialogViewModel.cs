/*
 * Edits a remote engine connection setting (name, comment, host, port, manual port, protocol,
 * certificate) inside a Prism dialog. OnDialogOpened picks create or edit mode from the "IId"
 * parameter, stores the loaded object in SettingData and copies its values into observable
 * properties. Port text lives in separate Displayed* strings, and the view gets focus-out
 * functions that turn typed text back into a valid number. Confirm validates, asks before
 * accepting connection changes in edit mode, builds a new data object and hands it to the caller
 * through RequestClose. OnDialogOpened must run before Confirm, because SettingData throws while
 * unset.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using Prism.Services.Dialogs;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels
{
    internal partial class RemoteEngineSettingDialogViewModel : ObservableValidator, IDialogAware
    {
        private readonly IProjectsVault _projectsVault;
        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
        private readonly ILogger<RemoteEngineSettingDialogViewModel> _logger;
        private readonly IORiN3ConfiguratorCommonDialogService _commonDialogService;
        /// <summary>
        /// Assigned only in OnDialogOpened. Reading it through SettingData before then throws
        /// ArgumentNullException.
        /// </summary>
        private IORiN3Data? _settingData;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.Message_Required))]
        private string _name;

        /// <summary>
        /// Holds the first validation message for Name, or empty when Name is valid. OnNameChanged
        /// keeps it current.
        /// </summary>
        [ObservableProperty]
        private string _nameError;

        [ObservableProperty]
        private string _comment;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.Message_Required))]
        private string _host;

        [ObservableProperty]
        private string _hostError;

        /// <summary>
        /// Holds the last accepted port number. Confirm parses DisplayedPort instead, so this value
        /// is not what gets saved.
        /// </summary>
        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.Message_Required))]
        private int _port;

        /// <summary>
        /// Text shown in the port box. Confirm rejects it unless it parses as an int from 1 to
        /// 65535.
        /// </summary>
        [ObservableProperty]
        private string _displayedPort;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.Message_Required))]
        private int _manualPort;

        [ObservableProperty]
        private string _displayedManualPort;

        /// <summary>
        /// When false, Confirm skips the range check on the manual port. DisplayedManualPort must
        /// still parse as an int, and its value is still stored.
        /// </summary>
        [ObservableProperty]
        private bool _manualPortSpecified;

        [ObservableProperty]
        private ProtocolType _protocol;

        /// <summary>
        /// Derived in OnProtocolChanged and true only for ProtocolType.Https.
        /// </summary>
        [ObservableProperty]
        private bool _isSecure;

        [ObservableProperty]
        private string _certificateFile;

        [ObservableProperty]
        private string _certificatePassword;

        public RemoteEngineSettingDialogViewModel(
            IProjectsVault projectsVault,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            ILogger<RemoteEngineSettingDialogViewModel> logger,
            IORiN3ConfiguratorCommonDialogService commonDialogService)
        {
            _projectsVault = projectsVault;
            _messageBoxService = messageBoxService;
            _logger = logger;
            _commonDialogService = commonDialogService;
            _name = string.Empty;
            _nameError = string.Empty;
            _comment = string.Empty;
            _host = string.Empty;
            _hostError = string.Empty;
            _displayedPort = string.Empty;
            _displayedManualPort = string.Empty;
            _certificateFile = string.Empty;
            _certificatePassword = string.Empty;
            // Every ProtocolType value is offered for selection.
            Protocols = Enum.GetValues<ProtocolType>();
        }

        /// <summary>
        /// True only when the dialog opened with an existing id. It makes Confirm ask before
        /// changing connection settings.
        /// </summary>
        private bool IsEdit { get; set; }

        private IORiN3Data SettingData
        {
            get => _settingData ?? throw new ArgumentNullException(nameof(_settingData));
            set => _settingData = value;
        }

        public IEnumerable<ProtocolType> Protocols { get; }

        public string Title => Resources.Title_RemoteEngineSetting;

        public event Action<IDialogResult>? RequestClose;

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // A null id means create mode. A new object is made with "RuntimeHost" and IsEdit
            // stays false.
            var settingId = parameters.GetValue<IId<IORiN3Data>>("IId");
            if (settingId is null)
            {
                SettingData = _projectsVault.GetORiN3Objects().CreateORiN3("RuntimeHost");
            }
            else
            {
                SettingData = _projectsVault.GetORiN3Objects().GetORiN3(settingId);
                IsEdit = true;
            }

            Name = SettingData.Name;
            Comment = SettingData.Comment;
            Host = SettingData.Host;
            Port = SettingData.Port;
            // The text boxes start with the numeric values as strings, so they begin in sync with
            // Port and ManualPort.
            DisplayedPort = Port.ToString();
            ManualPort = SettingData.ManualPort;
            DisplayedManualPort = ManualPort.ToString();
            ManualPortSpecified = SettingData.ManualPortSpecified;
            Protocol = SettingData.Protocol;
            CertificateFile = SettingData.CertificateFile;
            CertificatePassword = SettingData.CertificatePassword;

            // The setters call SetProperty, so the view is notified and picks up the functions.
            PortInputFocusOutFunc = PortInputFocusOut;
            ManualPortInputFocusOutFunc = ManualPortInputFocusOut;
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        [RelayCommand]
        private void SelectFile()
        {
            string fileName = string.Empty;
            // An existing name is preselected only when the current path ends in .pfx, in any
            // case. The starting directory comes from the path regardless.
            if (Path.GetExtension(CertificateFile.Trim()).Equals(".pfx", StringComparison.OrdinalIgnoreCase))
            {
                fileName = Path.GetFileName(CertificateFile.Trim());
            }

            const string filter = "Certificate file (*.pfx)|*.pfx";
            var paths = _commonDialogService.ShowOpenFileDialog(filter, Path.GetDirectoryName(CertificateFile.Trim()) ?? string.Empty, fileName);
            // If the dialog is cancelled, CertificateFile keeps its old value.
            if (paths.Result)
            {
                CertificateFile = paths.FileName;
            }
        }

        [RelayCommand]
        private void Confirm()
        {
            // HasErrors covers the Required checks. Example: DisplayedPort "70000" parses but
            // fails the range check and shows the warning. DisplayedManualPort "0" passes when
            // ManualPortSpecified is false.
            if (HasErrors || !int.TryParse(DisplayedPort, out int port) || !int.TryParse(DisplayedManualPort, out int manualPort)
                || port < 1 || port > 65535
                || (ManualPortSpecified && (manualPort < 1 || manualPort > 65535)))
            {
                _messageBoxService.ShowWarning(Resources.Message_InvalidValues);
                return;
            }

            // Trimmed input is compared with the stored values. Name and Comment are not compared,
            // so editing only those never prompts. Any other answer than OK returns and leaves the
            // dialog open.
            if (IsEdit && (
                Host.Trim() != SettingData.Host ||
                port != SettingData.Port ||
                manualPort != SettingData.ManualPort ||
                ManualPortSpecified != SettingData.ManualPortSpecified ||
                Protocol != SettingData.Protocol ||
                CertificateFile.Trim() != SettingData.CertificateFile ||
                CertificatePassword != SettingData.CertificatePassword))
            {
                var messageBoxResult = _messageBoxService.Show(Resources.Message_RuntimeHostChanged, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (messageBoxResult != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // The result is a fresh object created with an empty string, not the SettingData
            // instance. Name, host and certificate path are trimmed. Comment and password are kept
            // as typed.
            var runtimeHostData = _projectsVault.GetORiN3Objects().CreateORiN3(string.Empty);
            runtimeHostData.Name = Name.Trim();
            runtimeHostData.Comment = Comment;
            runtimeHostData.Host = Host.Trim();
            runtimeHostData.Port = port;
            runtimeHostData.ManualPort = manualPort;
            runtimeHostData.ManualPortSpecified = ManualPortSpecified;
            runtimeHostData.Protocol = Protocol;
            runtimeHostData.CertificateFile = CertificateFile.Trim();
            runtimeHostData.CertificatePassword = CertificatePassword;
            // The certificate password is left out of the log entry.
            _logger.LogInformation(
                "Parameters set. [Name={Name}, Comment={Comment}, Host={Host}, Port={Port}, ManualPort={ManualPort}, ManualPortSpecified={ManualPortSpecified}, Protocol={Protocol}, Certificate={CertificateFile}]",
                runtimeHostData.Name,
                runtimeHostData.Comment,
                runtimeHostData.Host,
                runtimeHostData.Port,
                runtimeHostData.ManualPort,
                runtimeHostData.ManualPortSpecified,
                runtimeHostData.Protocol,
                runtimeHostData.CertificateFile);

            // The caller finds the result under the key "IORiN3Data".
            var parameters = new DialogParameters { { nameof(IORiN3Data), runtimeHostData } };
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        /// <summary>
        /// Assigns the same focus-out functions that OnDialogOpened sets.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PortInputFocusOutFunc = PortInputFocusOut;
            ManualPortInputFocusOutFunc = ManualPortInputFocusOut;
        }

        /// <summary>
        /// The view passes in the typed text and shows the returned string.
        /// </summary>
        public Func<string, string> PortInputFocusOutFunc { get; private set => SetProperty(ref field, value); }

        public Func<string, string> ManualPortInputFocusOutFunc { get; private set => SetProperty(ref field, value); }

        /// <summary>
        /// Example: "8080" sets Port to 8080 and returns "8080". "abc" or "70000" leaves Port
        /// unchanged and returns its current text, so invalid input reverts. DisplayedPort is not
        /// written here.
        /// </summary>
        private string PortInputFocusOut(string portInputStr)
        {
            if (int.TryParse(portInputStr, out int port) && 1 <= port && port <= 65535)
            {
                Port = port;
            }
            return Port.ToString();
        }

        /// <summary>
        /// Same rule as PortInputFocusOut, applied to ManualPort: valid text from 1 to 65535 is
        /// accepted, anything else returns the previous value.
        /// </summary>
        private string ManualPortInputFocusOut(string manualPortInputStr)
        {
            if (int.TryParse(manualPortInputStr, out int manualPort) && 1 <= manualPort && manualPort <= 65535)
            {
                ManualPort = manualPort;
            }
            return ManualPort.ToString();
        }

        partial void OnNameChanged(string value)
        {
            // Copies the first validation message for Name, or an empty string when there is none,
            // into NameError for display.
            NameError = GetErrors(nameof(Name)).FirstOrDefault()?.ErrorMessage ?? string.Empty;
        }

        partial void OnHostChanged(string value)
        {
            // Same as OnNameChanged, but for Host and HostError.
            HostError = GetErrors(nameof(Host)).FirstOrDefault()?.ErrorMessage ?? string.Empty;
        }

        partial void OnProtocolChanged(ProtocolType value)
        {
            // Selecting Https marks the setting secure, which the certificate fields depend on.
            IsSecure = value == ProtocolType.Https;
        }
    }
}
