/*
 * Binds an editing panel to one ORiN3 root object's data record. Init loads each observable
 * property from that record, and most generated change hooks write the new value back to it and
 * pass old and new values to AddHistory for undo. Telemetry endpoints and extensions are wrapped
 * in nested record classes whose hooks write straight into the data, while the panel's add and
 * remove commands keep the data and the observable collections in step. Provider versions are
 * fetched asynchronously, sorted newest first and refilled on the dispatcher under a lock so the
 * refill does not alter the stored version. Init must run before commands or hooks, since they all
 * use _data.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.ViewModel.ObjectEditor.Dialogs;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using NuGet.Versioning;
using Prism.Common;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

/// <summary>
/// Represents the view model for the root object setting panel in the ORiN3 Configurator.
/// </summary>
public partial class RootObjectSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3RootObjectData>, IRecipient<RootObjectPortChangedMessage>, IRecipient<ORiN3ConfigCacheUpdatedMessage>
{
    /// <summary>
    /// Opens the file dialog used to pick the client certificate.
    /// </summary>
    private readonly IORiN3ConfiguratorCommonDialogService _commonDialogService;

    /// <summary>
    /// Supplies the cached list of available providers that RefreshVersions filters by ProviderId.
    /// </summary>
    private readonly IAvailableProvidersStore _availableProvidersStore;
    private readonly ILogger<RootObjectSettingPanelViewModel> _logger;

    /// <summary>
    /// Shared services go to the base class. String backing fields are set to empty here so the
    /// non-nullable properties hold values before Init loads real data.
    /// </summary>
    public RootObjectSettingPanelViewModel(IMessenger messenger, IProjectsVault projectsVault,
        IORiN3ConfiguratorCommonDialogService commonDialogService, IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        ITelemetryProxySettingDialogService telemetryProxySettingDialogService, IORiN3Containers orin3Containers,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer valueSerializer, IObjectValueDeserializer valueDeserializer,
        IGlobalUndoService<string> undoService, IAvailableProvidersStore availableProvidersStore, 
        IDispatcherWrapper dispatcherWrapper, ILogger<RootObjectSettingPanelViewModel> logger, IConfiguration configuration, ILogger<PropertyTabViewModel<IORiN3RootObjectData>> propertyLogger, IAppOptionVault appOption)
        : base(
            messenger, projectsVault, busyDialogService, messageBoxService, orin3Containers,
            objectConfigurationDialogService, valueSerializer,
            valueDeserializer, undoService, dispatcherWrapper, configuration, propertyLogger, appOption)
    {
        _commonDialogService = commonDialogService;
        _availableProvidersStore = availableProvidersStore;
        _logger = logger;
        _version = string.Empty;
        _host = string.Empty;
        _displayedPort = string.Empty;
        _logLevel = string.Empty;
        _certificateFile = string.Empty;
        _certificatePassword = string.Empty;
        _canCreate = true;
        _lockVersionUpdate = new LockObject();
        _settingDialogService = telemetryProxySettingDialogService;
        // GetValue<int?> yields null when the key is absent, so the version lookup timeout falls
        // back to 300000 ms.
        _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 300000;

        Versions = [];
        // Protocols lists every ProtocolType value; LogLevels holds the ORiN3LogLevel names as
        // strings to match the string LogLevel property.
        Protocols = new ObservableCollection<ProtocolType>(Enum.GetValues<ProtocolType>());
        LogLevels = new ObservableCollection<string>(Enum.GetNames<ORiN3LogLevel>());
        TelemetryEndpoints = [];
        Extensions = [];
    }
    /// <summary>
    /// CanExecute for AddTelemetryEndpointCommand caps the list at 10. It is re-queried on each
    /// collection change through OnTelemetryEndpointsChanged.
    /// </summary>
    private bool CanAddTelemetryEndpoints
    {
        get
        {
            return TelemetryEndpoints.Count < 10;
        }
    }

    /// <summary>
    /// CanExecute for AddExtensionCommand caps the list at 50 entries.
    /// </summary>
    private bool CanAddExtentions
    {
        get
        {
            return Extensions.Count < 50;
        }
    }

    /// <summary>
    /// Removal needs a selection; NotifyCanExecuteChangedFor on _selectedTelemetryEndpoint
    /// re-queries it whenever the selection changes.
    /// </summary>
    private bool CanRemoveTelemetryEndpoint
    {
        get
        {
            return SelectedTelemetryEndpoint != null;
        }
    }

    private bool CanRemoveExtension
    {
        get
        {
            return SelectedExtension != null;
        }
    }


    /// <summary>
    /// The container is looked up by ORiN3ObjectId on every access rather than cached.
    /// </summary>
    private IORiN3Container<IRootObject> Container
    {
        get
        {
            return _orin3Containers.GetORiN3RootObject(ORiN3ObjectId);
        }
    }

    protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer
    {
        get
        {
            return Container;
        }
    }


    public ObservableCollection<string> Versions { get; }
    public ObservableCollection<ProtocolType> Protocols { get; }
    public ObservableCollection<string> LogLevels { get; }
    public ObservableCollection<TelemetryEndpointRecord> TelemetryEndpoints { get; }
    public ObservableCollection<ExtensionRecord> Extensions { get; }

    /// <summary>
    /// Raised again through NotifyPropertyChangedFor whenever SelectedTelemetryEndpoint changes.
    /// </summary>
    public bool CanCopyTelemetryEndpoint
    {
        get
        {
            return SelectedTelemetryEndpoint != null;
        }
    }

    public bool CanCopyExtension
    {
        get
        {
            return SelectedExtension != null;
        }
    }

    /// <summary>
    /// Detaches the collection handlers attached in Init(id), so a closed panel stops refreshing
    /// its add commands.
    /// </summary>
    protected override void OnClosedPanel()
    {
        base.OnClosedPanel();
        TelemetryEndpoints.CollectionChanged -= OnTelemetryEndpointsCollectionChanged;
        Extensions.CollectionChanged -= OnExtensionsCollectionChanged;
    }

    /// <summary>
    /// Takes the first data id typed as a root object id. The dock state must carry one; otherwise
    /// dataId is null and the dereference throws.
    /// </summary>
    public override void Init(IDockState dockState)
    {
        base.Init(dockState);
        var dataId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();
        var vault = ProjectsVault.GetORiN3Objects();
        Init(vault.CreateRootObjectId(dataId!.Id));
    }

    /// <summary>
    /// Runs under the base class's _initLock. Handlers are attached before the collections are
    /// filled, so each Add during loading already re-queries the add commands.
    /// </summary>
    public void Init(IId<IORiN3RootObjectData> id)
    {
        using var _lock = _initLock.Lock();
        UndoServiceKey = id.ToString() ?? string.Empty;
        TelemetryEndpoints.CollectionChanged += OnTelemetryEndpointsCollectionChanged;
        Extensions.CollectionChanged += OnExtensionsCollectionChanged;

        // The resolver passed to the base Init returns this object's root container; properties
        // are read from _data only after this call.
        Init(id, (i, o) => o.GetORiN3RootObject(id));

        // Each assignment runs its generated hook only when the value differs from the current
        // field. For example, ProviderId going from empty to a real id also starts
        // RefreshVersions.
        ProviderId = _data.ProviderId;
        Version = _data.Version;
        Host = _data.Host;
        Port = _data.Port;
        // DisplayedPort is the text shown in the port box, kept separate from the int Port.
        DisplayedPort = Port.ToString();
        PortAutoAllocationEnabled = _data.PortAutoAllocationEnabled;
        Protocol = _data.Protocol;
        LogLevel = _data.LogLevel;
        IsThreadSafeMode = _data.IsThreadSafeMode;
        SpecifyCertificate = _data.SpecifyCertificate;
        CertificateFile = _data.CertificateFile;
        CertificatePassword = _data.CertificatePassword;
        UseRemoteEngineTelemetrySetting = _data.UseRemoteEngineTelemetrySetting;
        // Endpoint records wrap the existing data objects. Extension records get the root data
        // plus each entry's Guid, key and value.
        foreach (var endpointData in _data.TelemetryEndpoints)
        {
            TelemetryEndpoints.Add(new TelemetryEndpointRecord(endpointData, _settingDialogService));
        }

        foreach (var extensionData in _data.Extension)
        {
            Extensions.Add(new ExtensionRecord(_data, extensionData.Guid, extensionData.Key, extensionData.Value));
        }

        // Stays null until Init assigns it.
        PortInputFocusOutFunc = PortInputFocusOut;

        RefreshStatus();
    }

    private void OnTelemetryEndpointsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnTelemetryEndpointsChanged();
    }

    private void OnExtensionsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        OnExtensionsChanged();
    }

    [RelayCommand]
    private void SelectFile()
    {
        // The dialog starts in the directory of the trimmed current path; if GetDirectoryName
        // yields null, an empty string is passed instead.
        IFileDialogResult result =
            _commonDialogService.ShowOpenFileDialog("Certificate file (*.pfx)|*.pfx",
                Path.GetDirectoryName(CertificateFile.Trim()) ?? string.Empty, "");
        // A cancelled dialog leaves CertificateFile unchanged; a chosen file goes through
        // OnCertificateFileChanged into _data and history.
        if (result.Result)
        {
            CertificateFile = result.FileName;
        }
    }

    [RelayCommand(CanExecute = nameof(CanAddTelemetryEndpoints))]
    private void AddTelemetryEndpoint()
    {
        // The endpoint is created in _data first, with empty URI and proxy address, direct proxy,
        // all telemetry types and gRPC. It is then wrapped and selected.
        TelemetryEndpoints.Add(new TelemetryEndpointRecord(
            _data.AddTelemetryEndpoint(string.Empty, string.Empty, ProxySetting.Direct, TelemetryTypeFlag.All,
                TelemetryProtocolType.Grpc), _settingDialogService));
        SelectedTelemetryEndpoint = TelemetryEndpoints.Last();
    }

    [RelayCommand(CanExecute = nameof(CanRemoveTelemetryEndpoint))]
    private void RemoveTelemetryEndpoint()
    {
        // The index is taken before removal so the following item, which slides into that slot,
        // becomes the selection. With three items, removing index 1 selects the former third.
        // Removing index 2 makes index equal Count (2), so the last one is selected. Removing the
        // only item clears the selection.
        var index = TelemetryEndpoints.IndexOf(SelectedTelemetryEndpoint!);
        _data.RemoveTelemetryEndpoint(SelectedTelemetryEndpoint!.Data);
        TelemetryEndpoints.Remove(SelectedTelemetryEndpoint);
        if (index < TelemetryEndpoints.Count)
        {
            SelectedTelemetryEndpoint = TelemetryEndpoints[index];
        }
        else if (TelemetryEndpoints.Count > 0)
        {
            SelectedTelemetryEndpoint = TelemetryEndpoints.Last();
        }
        else
        {
            SelectedTelemetryEndpoint = null;
        }
    }

    [RelayCommand(CanExecute = nameof(CanAddExtentions))]
    private void AddExtension()
    {
        // The record gets a fresh Guid; its key and value reach _data through EditExtension when
        // either is edited.
        Extensions.Add(new ExtensionRecord(_data, Guid.NewGuid(), string.Empty, string.Empty));
        SelectedExtension = Extensions.Last();
    }

    [RelayCommand(CanExecute = nameof(CanRemoveExtension))]
    private void RemoveExtension()
    {
        // Same selection rule as RemoveTelemetryEndpoint; the data entry is removed by its Guid.
        var index = Extensions.IndexOf(SelectedExtension!);
        _data.RemoveExtension(SelectedExtension!.Guid);
        Extensions.Remove(SelectedExtension);
        if (index < Extensions.Count)
        {
            SelectedExtension = Extensions[index];
        }
        else if (Extensions.Count > 0)
        {
            SelectedExtension = Extensions.Last();
        }
        else
        {
            SelectedExtension = null;
        }
    }

    /// <summary>
    /// Declared async void, so every failure is caught and logged here. The token source cancels
    /// the store call after _timeoutMilliseconds.
    /// </summary>
    private async void RefreshVersions()
    {
        try
        {
            IAvailableProviderData[] availableProviders;
            using (var cts = new CancellationTokenSource(_timeoutMilliseconds))
            {
                availableProviders = await _availableProvidersStore.GetCacheAsync(cts.Token).ConfigureAwait(false);
            }

            // Keeps configs whose UniqueId equals ProviderId, drops null versions, and orders by
            // NuGet semantic version, newest first. Unparsable strings count as 0.0.0, so
            // "1.10.0", "1.9.2", "abc" sort in that order. The query is lazy and is enumerated
            // inside the dispatcher callback.
            var versions = availableProviders.Select(it => it.ProviderConfig).Where(it => it.UniqueId == ProviderId)
                .Select(it => it.Version).OfType<string>()
                .OrderByDescending(it =>
                {
                    if (!NuGetVersion.TryParse(it, out var version))
                    {
                        version = new NuGetVersion(0, 0, 0);
                    }

                    return version;
                });
            // ConfigureAwait(false) may resume off the UI thread, so changes to the bound
            // collection are marshalled to the dispatcher.
            _dispatcherWrapper.InvokeAsync(() =>
            {
                // Captured before the refill so the user's version can be restored afterwards.
                var oldVersion = Version;
                // While this lock is held, OnVersionChanged skips writing to _data and AddHistory,
                // so Version changes raised during the refill leave the stored version and undo
                // history untouched.
                using (_lockVersionUpdate.Lock())
                {
                    Versions.Clear();
                    Versions.AddRange(versions);
                    // If the old version is listed, it becomes the selection. Otherwise Version is
                    // reassigned its own value, which the setter ignores, so PropertyChanged is
                    // raised explicitly to refresh the view.
                    if (Versions.Any(x => x == oldVersion))
                    {
                        SelectedVersion = oldVersion;
                    }
                    else
                    {
                        Version = oldVersion;
                        OnPropertyChanged(nameof(Version));
                    }
                }
            });
        }
        catch (OperationCanceledException ex)
        {
            // A timeout is logged as an error; any other failure only as a warning.
            _logger.LogError(ex, "The provider versions get was canceled due to timeout.");
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to get provider versions.");
        }
    }

    /// <summary>
    /// Runs through OnReceived with the dispatcher. It acts only when the message targets this
    /// panel's root object, and the Port assignment goes through OnPortChanged into _data and
    /// history.
    /// </summary>
    public void Receive(RootObjectPortChangedMessage message)
    {
        this.OnReceived(_dispatcherWrapper, () =>
        {
            if (message.Id.Equals(_data.Id))
            {
                Port = message.NewValue;
                DisplayedPort = Port.ToString();
            }
        });
    }

    /// <summary>
    /// A refreshed config cache may change the available versions, so the list is reloaded.
    /// </summary>
    public void Receive(ORiN3ConfigCacheUpdatedMessage message)
    {
        RefreshVersions();
    }

    /// <summary>
    /// CanCreate mirrors the container; CanDelete is true only while the container is attached.
    /// </summary>
    protected override void RefreshStatus()
    {
        CanCreate = Container.CanCreate;
        CanDelete = Container.Attached;
    }

    private void OnTelemetryEndpointsChanged()
    {
        AddTelemetryEndpointCommand.NotifyCanExecuteChanged();
    }

    private void OnExtensionsChanged()
    {
        AddExtensionCommand.NotifyCanExecuteChanged();
    }


    /// <summary>
    /// Called by the view when the port box loses focus; the returned string is what the box should
    /// show.
    /// </summary>
    public Func<string, string> PortInputFocusOutFunc { get; private set; }

    /// <summary>
    /// Only integers from 1 to 65535 are accepted. "8080" sets Port and returns "8080"; "70000" or
    /// "abc" leave Port unchanged and return the previous port, e.g. "5000".
    /// </summary>
    private string PortInputFocusOut(string portInputStr)
    {
        if (int.TryParse(portInputStr, out var port))
        {
            if (1 <= port && port <= 65535)
            {
                Port = port;
            }
        }

        return Port.ToString();
    }

    [ObservableProperty] private string _providerId = string.Empty;

    [ObservableProperty] 
    private string _version;

    [ObservableProperty] private string? _selectedVersion = null;

    [ObservableProperty] 
    private string _host;

    [ObservableProperty] private int _port;
    [ObservableProperty] 
    private string _displayedPort;

    [ObservableProperty] private bool _portAutoAllocationEnabled = false;

    [ObservableProperty] private ProtocolType _protocol;

    /// <summary>
    /// Derived from Protocol in OnProtocolChanged and never stored in _data.
    /// </summary>
    [ObservableProperty] private bool _isSecure = false;
    [ObservableProperty] 
    private string _logLevel;

    [ObservableProperty] private bool _isThreadSafeMode;

    [ObservableProperty] private bool _specifyCertificate;

    /// <summary>
    /// True only when the protocol is Https and a certificate is specified; recomputed in both the
    /// protocol and certificate hooks.
    /// </summary>
    [ObservableProperty] private bool _isEnableClientCertificateSettings = false;

    [ObservableProperty] 
    private string _certificateFile;

    [ObservableProperty] 
    private string _certificatePassword;

    [ObservableProperty] 
    [NotifyCanExecuteChangedFor(nameof(RemoveTelemetryEndpointCommand))]
    [NotifyPropertyChangedFor(nameof(CanCopyTelemetryEndpoint))]
    private TelemetryEndpointRecord? _selectedTelemetryEndpoint;

    [ObservableProperty] private bool _useRemoteEngineTelemetrySetting;

    [ObservableProperty] 
    [NotifyCanExecuteChangedFor(nameof(RemoveExtensionCommand))]
    [NotifyPropertyChangedFor(nameof(CanCopyExtension))]
    private ExtensionRecord? _selectedExtension;

    /// <summary>
    /// Held during the version refill; OnVersionChanged checks Locked to tell refill changes from
    /// user edits.
    /// </summary>
    private readonly LockObject _lockVersionUpdate;
    private readonly ITelemetryProxySettingDialogService _settingDialogService;
    private readonly int _timeoutMilliseconds;

    [ObservableProperty] 
    private bool _canCreate = true;

    [ObservableProperty] 
    private bool _canDelete;

    /// <summary>
    /// A new provider invalidates the version list, so versions are reloaded before the change is
    /// recorded.
    /// </summary>
    partial void OnProviderIdChanged(string oldValue, string newValue)
    {
        _data.ProviderId = newValue;
        RefreshVersions();
        AddHistory(nameof(ProviderId), oldValue, newValue);
    }

    /// <summary>
    /// Writes and history are skipped while the version refill holds the lock.
    /// </summary>
    partial void OnVersionChanged(string oldValue, string newValue)
    {
        if (!_lockVersionUpdate.Locked)
        {
            _data.Version = newValue;
            AddHistory(nameof(Version), oldValue, newValue);
        }
    }

    /// <summary>
    /// The hooks from here on follow one pattern: copy newValue into the matching _data member,
    /// then pass the property name and both values to AddHistory.
    /// </summary>
    partial void OnHostChanged(string oldValue, string newValue)
    {
        _data.Host = newValue;
        AddHistory(nameof(Host), oldValue, newValue);
    }

    partial void OnPortChanged(int oldValue, int newValue)
    {
        _data.Port = newValue;
        AddHistory(nameof(Port), oldValue, newValue);
    }

    partial void OnPortAutoAllocationEnabledChanged(bool oldValue, bool newValue)
    {
        _data.PortAutoAllocationEnabled = newValue;
        AddHistory(nameof(PortAutoAllocationEnabled), oldValue, newValue);
    }

    /// <summary>
    /// Besides storing the protocol, this recomputes IsSecure (true only for Https) and the client
    /// certificate enable flag.
    /// </summary>
    partial void OnProtocolChanged(ProtocolType oldValue, ProtocolType newValue)
    {
        _data.Protocol = newValue;
        AddHistory(nameof(Protocol), oldValue, newValue);
        IsSecure = newValue == ProtocolType.Https;
        IsEnableClientCertificateSettings = IsSecure && SpecifyCertificate;
    }

    partial void OnLogLevelChanged(string oldValue, string newValue)
    {
        _data.LogLevel = newValue;
        AddHistory(nameof(LogLevel), oldValue, newValue);
    }

    partial void OnIsThreadSafeModeChanged(bool oldValue, bool newValue)
    {
        _data.IsThreadSafeMode = newValue;
        AddHistory(nameof(IsThreadSafeMode), oldValue, newValue);
    }

    partial void OnSpecifyCertificateChanged(bool oldValue, bool newValue)
    {
        _data.SpecifyCertificate = newValue;
        AddHistory(nameof(SpecifyCertificate), oldValue, newValue);
        IsEnableClientCertificateSettings = IsSecure && SpecifyCertificate;
    }

    partial void OnCertificateFileChanged(string oldValue, string newValue)
    {
        _data.CertificateFile = newValue;
        AddHistory(nameof(CertificateFile), oldValue, newValue);
    }

    partial void OnCertificatePasswordChanged(string oldValue, string newValue)
    {
        _data.CertificatePassword = newValue;
        AddHistory(nameof(CertificatePassword), oldValue, newValue);
    }

    partial void OnUseRemoteEngineTelemetrySettingChanged(bool oldValue, bool newValue)
    {
        _data.UseRemoteEngineTelemetrySetting = newValue;
        AddHistory(nameof(UseRemoteEngineTelemetrySetting), oldValue, newValue);
    }

    public partial class TelemetryEndpointRecord : ObservableObject
    {
        /// <summary>
        /// Each field mirrors one value of Data; the generated hooks push edits straight into Data,
        /// without undo history.
        /// </summary>
        [ObservableProperty] 
        private string _uri;

        [ObservableProperty] 
        private string _proxyAddress;

        /// <summary>
        /// Log, Metrics and Trace split the data's TelemetryTypeFlag into separate check boxes.
        /// </summary>
        [ObservableProperty] 
        private bool _log;

        [ObservableProperty] 
        private bool _metrics;

        [ObservableProperty] 
        private bool _trace;

        [ObservableProperty] 
        private ProxySetting _proxySetting;

        [ObservableProperty] 
        private TelemetryProtocolType _protocolType;

        private readonly ITelemetryProxySettingDialogService _telemetryProxySettingDialog;

        [ObservableProperty] private string _toolTip = string.Empty;

        /// <summary>
        /// Backing fields are set directly so the change hooks do not run and Data is not rewritten
        /// during construction. The tooltip is then built from the loaded values.
        /// </summary>
        public TelemetryEndpointRecord(ITelemetryEndpointData data,
            ITelemetryProxySettingDialogService telemetryProxySettingDialog)
        {
            Data = data;
            _uri = data.Uri;
            _log = data.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Log);
            _metrics = data.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Metrics);
            _trace = data.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Trace);
            _proxyAddress = data.ProxyAddress;
            _proxySetting = data.ProxySetting;
            _protocolType = data.ProtocolType;
            _telemetryProxySettingDialog = telemetryProxySettingDialog;
            UpdateTooltip();
        }

        [RelayCommand]
        private void EditOption()
        {
            ShowTelemetryProxySettingDialog();
        }

        /// <summary>
        /// Opens the proxy dialog with the current values. A null result means nothing was chosen
        /// and leaves everything as is; the method returns true either way.
        /// </summary>
        protected bool ShowTelemetryProxySettingDialog()
        {
            var parameter = new TelemetryProxyDialogParameter(ProxySetting, Uri, ProxyAddress, ProtocolType);
            var dialogParameters = new DialogParameters { { nameof(TelemetryProxyDialogParameter), parameter } };

            _telemetryProxySettingDialog.Show(dialogParameters, out var result);

            if (result != null)
            {
                Uri = result.Uri;
                ProxyAddress = result.ProxyAddress;
                // The result's ProxySetting is a pair whose Key holds the enum value.
                ProxySetting = result.ProxySetting.Key;
                ProtocolType = result.ProtocolType;
                UpdateTooltip();
            }

            return true;
        }

        /// <summary>
        /// Shows the localized proxy setting; only the Custom setting adds the proxy address on a
        /// second line.
        /// </summary>
        private void UpdateTooltip()
        {
            var proxySetting =
                ProxySettingLocalizationHelper.GetLocalizedDescription(ProxySetting);
            var toolTip = string.Format(
                Resources.ToolTipMessage_EndPoint_ProxySetting,
                proxySetting);
            if (ProxySetting == ProxySetting.Custom)
            {
                toolTip += "\n" + string.Format(
                    Resources.ToolTipMessage_EndPoint_ProxyAddress,
                    ProxyAddress);
            }

            ToolTip = toolTip;
        }

        /// <summary>
        /// The wrapped endpoint data; the panel passes it to _data.RemoveTelemetryEndpoint when the
        /// record is removed.
        /// </summary>
        public ITelemetryEndpointData Data;

        partial void OnUriChanged(string value)
        {
            Data.Uri = value;
        }

        partial void OnProxyAddressChanged(string value)
        {
            Data.ProxyAddress = value;
        }


        /// <summary>
        /// Sets or clears only the Log bit and leaves the others intact; Log|Trace with Log
        /// unchecked becomes Trace.
        /// </summary>
        partial void OnLogChanged(bool value)
        {
            if (value)
            {
                Data.TelemetryTypeFlag |= TelemetryTypeFlag.Log;
            }
            else
            {
                Data.TelemetryTypeFlag &= ~TelemetryTypeFlag.Log;
            }
        }

        partial void OnMetricsChanged(bool value)
        {
            if (value)
            {
                Data.TelemetryTypeFlag |= TelemetryTypeFlag.Metrics;
            }
            else
            {
                Data.TelemetryTypeFlag &= ~TelemetryTypeFlag.Metrics;
            }
        }

        partial void OnTraceChanged(bool value)
        {
            if (value)
            {
                Data.TelemetryTypeFlag |= TelemetryTypeFlag.Trace;
            }
            else
            {
                Data.TelemetryTypeFlag &= ~TelemetryTypeFlag.Trace;
            }
        }

        partial void OnProxySettingChanged(ProxySetting value)
        {
            Data.ProxySetting = value;
        }

        partial void OnProtocolTypeChanged(TelemetryProtocolType value)
        {
            Data.ProtocolType = value;
        }
    }

    public partial class ExtensionRecord : ObservableObject
    {
        /// <summary>
        /// Every edit is forwarded to this root object's data under the record's Guid.
        /// </summary>
        private readonly IORiN3RootObjectData _data;

        public ExtensionRecord(IORiN3RootObjectData data, Guid guid, string key, string value)
        {
            _data = data;
            _key = key;
            _value = value;
            Guid = guid;
        }

        public Guid Guid { get; }

        [ObservableProperty] 
        private string _key;

        [ObservableProperty] 
        private string _value;

        /// <summary>
        /// Sends the whole key and value pair with the Guid, so the unchanged half is resent as is.
        /// </summary>
        partial void OnKeyChanged(string oldValue, string newValue)
        {
            _data.EditExtension(Guid, newValue, Value);
        }

        partial void OnValueChanged(string oldValue, string newValue)
        {
            _data.EditExtension(Guid, Key, newValue);
        }
    }
}
