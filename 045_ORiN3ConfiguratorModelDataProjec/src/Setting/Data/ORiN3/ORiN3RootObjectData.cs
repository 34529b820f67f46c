/*
 * Holds the editable settings of one root object in a configurator project and gives access to the
 * ORiN3 objects beneath it. Its settings include name, provider, host and port, protocol, log
 * level, certificate, key/value extensions and telemetry endpoints. When a property setter gets a
 * new value, it updates the shared diff key and sends two messages: a general property-changed
 * message and a specific message with the old and new values. The certificate is reloaded from its
 * file and password at construction and after either one changes. Child objects sit in the
 * inherited children collection and are handled by extension helpers that match each child by its
 * Id.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

/// <summary>
/// Root node of the ORiN3 object tree; it is also its own retainer for controllers, modules,
/// events, files, jobs, streams and variables.
/// </summary>
internal class ORiN3RootObjectData : ORiN3ObjectParentBase<IORiN3RootObjectData>, IORiN3RootObjectData
{
    private string _name;
    private string _comment;
    private string _providerId;
    private string _version;
    private string _host;
    /// <summary>
    /// Port value that counts as saved; it follows _port only while auto allocation is off.
    /// </summary>
    private int _portForSaving;
    /// <summary>
    /// Live port; with auto allocation on it can differ from _portForSaving.
    /// </summary>
    private int _port;
    private bool _portAutoAllocationEnabled;
    private ProtocolType _protocol;
    private string _logLevel;
    private bool _isThreadSafeMode;
    private bool _specifyCertificate;
    private string _certificateFile;
    private string _certificatePassword;
    /// <summary>
    /// Key/value extensions, each found by its Guid; keys are not checked for uniqueness.
    /// </summary>
    private readonly List<IORiN3RootObjectExtensionData> _extensions = new();
    private bool _useRemoteEngineTelemetrySetting;
    /// <summary>
    /// Endpoints owned by this object; each one is built by CreateTelemetryEndpoint so it shares
    /// this object's diff key.
    /// </summary>
    private readonly List<ITelemetryEndpointData> _telemetryEndpoints = new();

    public ORiN3RootObjectData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
        : this(
            messenger,
            diffKeyDataCreator,
            parentDiffKey,
            System.Guid.NewGuid(),
            name,
            string.Empty,
            string.Empty,
            new System.Version(1, 0, 0).ToString(),
            IPAddress.Loopback.ToString(),
            true,
            50000,
            true,
            true,
            Enum.GetName(typeof(ORiN3LogLevel), ORiN3LogLevel.Information) ?? string.Empty,
            // Plain HTTP: a root object of any other protocol is started and reached over https.
            ProtocolType.Http,
            false,
            string.Empty,
            string.Empty,
            Array.Empty<ITelemetryEndpointData>(),
            Array.Empty<KeyValuePair<string, string>>())
    {
    }

    /// <summary>
    /// Full constructor; the base gets the Guid wrapped as an ORiN3RootObjectId. Scalar fields are
    /// set directly, so the initial values send no change messages and do not touch the diff key.
    /// </summary>
    public ORiN3RootObjectData(
        IMessenger messenger,
        IDiffKeyDataCreator diffKeyDataCreator,
        IDiffKeyDataUpdatable parentDiffKey,
        Guid rootObjectId,
        string name,
        string comment,
        string providerId,
        string version,
        string host,
        bool portAutoAllocationEnabled,
        int port,
        bool isThreadSafeMode,
        bool useRemoteEngineTelemetrySetting,
        string logLevel,
        ProtocolType protocol,
        bool specifyCertificate,
        string certificateFile,
        string certificatePassword,
        IEnumerable<ITelemetryEndpointData> telemetryEndpoints,
        IEnumerable<KeyValuePair<string, string>> extension)
        : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3RootObjectId(rootObjectId))
    {
        _name = name;
        _comment = comment;
        _providerId = providerId;
        _version = version;
        _host = host;
        _portAutoAllocationEnabled = portAutoAllocationEnabled;
        _port = port;
        // The saved port starts equal to the given port, whether or not auto allocation is on.
        _portForSaving = port;
        _isThreadSafeMode = isThreadSafeMode;
        _useRemoteEngineTelemetrySetting = useRemoteEngineTelemetrySetting;
        _logLevel = logLevel;
        _protocol = protocol;
        _specifyCertificate = specifyCertificate;
        _certificateFile = certificateFile;
        _certificatePassword = certificatePassword;
        // Must run after the certificate fields are set, because it reads CertificateFile and
        // CertificatePassword through their properties.
        UpdateCertificate();

        foreach (var item in telemetryEndpoints)
        {
            // Each endpoint is rebuilt rather than stored as given, so the copy is tied to this
            // object's diff key and update callback.
            _telemetryEndpoints.Add(CreateTelemetryEndpoint(item.Uri, item.ProxyAddress, item.ProxySetting, item.TelemetryTypeFlag, item.ProtocolType));
        }

        foreach (var item in extension)
        {
            // Each pair gets a new Guid, so extension Guids are not kept between constructions.
            // AddExtension also updates the diff key and sends one collection message per pair.
            AddExtension(System.Guid.NewGuid(), item.Key, item.Value);
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            // The old value is read before the field is assigned, so the specific message carries
            // the previous name. The other setters below follow this same pattern: return early on
            // an equal value, assign, update the diff key, then send the general message and the
            // specific one.
            var oldValue = Name;
            if (oldValue == value) { return; }
            _name = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectNameChangedMessage(this, Id, oldValue, value));
        }
    }

    public string Comment
    {
        get => _comment;
        set
        {
            var oldValue = Comment;
            if (oldValue == value) { return; }
            _comment = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectCommentChangedMessage(this, Id, oldValue, value));
        }
    }

    public string ProviderId
    {
        get => _providerId;
        set
        {
            var oldValue = ProviderId;
            if (oldValue == value) { return; }
            _providerId = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectProviderIdChangedMessage(this, Id, oldValue, value));
        }
    }

    public string Version
    {
        get => _version;
        set
        {
            var oldValue = Version;
            if (oldValue == value) { return; }
            _version = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectVersionChangedMessage(this, Id, oldValue, value));
        }
    }

    public string Host
    {
        get => _host;
        set
        {
            var oldValue = Host;
            if (oldValue == value) { return; }
            _host = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectHostChangedMessage(this, Id, oldValue, value));
        }
    }

    /// <summary>
    /// The port that counts as saved; read only, and changed only through the Port setter.
    /// </summary>
    public int PortForSaving => _portForSaving;

    /// <summary>
    /// Unlike the other setters, this one updates the diff key only when auto allocation is off.
    /// Example: with auto allocation on, setting 50000 to 50123 changes only _port; the saved port
    /// stays 50000, but both messages are still sent. With it off, both become 50123 and the diff
    /// key is updated.
    /// </summary>
    public int Port
    {
        get => _port;
        set
        {
            var oldValue = Port;
            if (oldValue == value) { return; }
            _port = value;
            if (!PortAutoAllocationEnabled)
            {
                _portForSaving = value;
                _diffKey.Update();
            }
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectPortChangedMessage(this, Id, oldValue, value));
        }
    }

    public bool PortAutoAllocationEnabled
    {
        get => _portAutoAllocationEnabled;
        set
        {
            var oldValue = PortAutoAllocationEnabled;
            if (oldValue == value) { return; }
            // Switching auto allocation off does not copy _port into _portForSaving; the saved
            // value only follows again on the next Port change.
            _portAutoAllocationEnabled = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectPortAutoAllocationEnabledChangedMessage(this, Id, oldValue, value));
        }
    }

    public ProtocolType Protocol
    {
        get => _protocol;
        set
        {
            var oldValue = Protocol;
            if (oldValue == value) { return; }
            _protocol = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectProtocolChangedMessage(this, Id, oldValue, value));
        }
    }

    public string LogLevel
    {
        get => _logLevel;
        set
        {
            var oldValue = LogLevel;
            if (oldValue == value) { return; }
            _logLevel = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectLogLevelChangedMessage(this, Id, oldValue, value));
        }
    }

    public bool IsThreadSafeMode
    {
        get => _isThreadSafeMode;
        set
        {
            var oldValue = IsThreadSafeMode;
            if (oldValue == value) { return; }
            _isThreadSafeMode = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectThreadSafeModeChangedMessage(this, Id, oldValue, value));
        }
    }

    public bool SpecifyCertificate
    {
        get => _specifyCertificate;
        set
        {
            var oldValue = SpecifyCertificate;
            if (oldValue == value) { return; }
            _specifyCertificate = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectSpecifyCertificateChangedMessage(this, Id, oldValue, value));
        }
    }

    public string CertificateFile
    {
        get => _certificateFile;
        set
        {
            var oldValue = CertificateFile;
            if (oldValue == value) { return; }
            _certificateFile = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectCertificateFileChangedMessage(this, Id, oldValue, value));
            // The reload runs after the messages are sent. Because the toolkit messenger calls
            // receivers synchronously, receivers that read Certificate still see the value loaded
            // from the previous file.
            UpdateCertificate();
        }
    }

    public string CertificatePassword
    {
        get => _certificatePassword;
        set
        {
            var oldValue = CertificatePassword;
            if (oldValue == value) { return; }
            _certificatePassword = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectCertificatePasswordChangedMessage(this, Id, oldValue, value));
            // Same order as CertificateFile: messages first, then the certificate reload.
            UpdateCertificate();
        }
    }

    /// <summary>
    /// Derived from CertificateFile and CertificatePassword; it is never set from outside.
    /// </summary>
    public X509Certificate2? Certificate { get; private set; }

    /// <summary>
    /// Loads the certificate from the file path with the password, or sets null when the path is
    /// null or empty. Any exception while loading, such as a missing file or a wrong password, also
    /// gives null, so a failed load looks the same as no certificate. SpecifyCertificate is not
    /// checked here.
    /// </summary>
    private void UpdateCertificate()
    {
        try
        {
            Certificate = string.IsNullOrEmpty(CertificateFile)
                    ? null
                    : new X509Certificate2(CertificateFile, CertificatePassword);
        }
        catch
        {
            Certificate = null;
        }
    }

    /// <summary>
    /// Exposes the live list, so callers see later additions and removals.
    /// </summary>
    public IEnumerable<IORiN3RootObjectExtensionData> Extension => _extensions;

    public bool UseRemoteEngineTelemetrySetting
    {
        get => _useRemoteEngineTelemetrySetting;
        set
        {
            var oldValue = UseRemoteEngineTelemetrySetting;
            if (oldValue == value) { return; }
            _useRemoteEngineTelemetrySetting = value;
            _diffKey.Update();
            _ = Messenger.Send(new ObjectPropertyChangedMessage<IORiN3RootObjectData>(Id));
            _ = Messenger.Send(new RootObjectUseRemoteEngineTelemetrySettingChangedMessage(this, Id, oldValue, value));
        }
    }

    public IEnumerable<ITelemetryEndpointData> TelemetryEndpoints => _telemetryEndpoints;

    /// <summary>
    /// Always true for the root; assignments are ignored.
    /// </summary>
    public bool IsEnabled
    {
        get => true;
        set { }
    }

    /// <summary>
    /// Mirrors Name; assignments here are ignored, so renaming must go through Name.
    /// </summary>
    public string? ORiN3ObjectName
    {
        get => Name;
        set { }
    }

    /// <summary>
    /// Does not check for a duplicate Guid. It sends only the collection message, with no old/new
    /// values.
    /// </summary>
    public void AddExtension(Guid guid, string key, string value)
    {
        _extensions.Add(new ORiN3RootObjectExtensionData()
        {
            Guid = guid,
            Key = key,
            Value = value
        });
        _diffKey.Update();
        _ = Messenger.Send(new ObjectCollectionChangedMessage<IORiN3RootObjectData>(Id));
    }

    public void EditExtension(Guid guid, string newKey, string newValue)
    {
        // SingleOrDefault throws if two extensions share this Guid. An unknown Guid adds a new
        // entry instead of failing.
        var oldData = _extensions.SingleOrDefault(it => it.Guid == guid);
        if (oldData is null)
        {
            // In this branch AddExtension already updated the diff key and sent a message; the
            // lines below do both again.
            AddExtension(guid, newKey, newValue);
        }
        else
        {
            oldData.Key = newKey;
            oldData.Value = newValue;
        }
        _diffKey.Update();
        _ = Messenger.Send(new ObjectCollectionChangedMessage<IORiN3RootObjectData>(Id));
    }

    public void RemoveExtension(Guid guid)
    {
        // Single throws InvalidOperationException when no extension has this Guid, so the caller
        // must pass an existing one.
        _ = _extensions.Remove(_extensions.Single(it => it.Guid == guid));
        _diffKey.Update();
        _ = Messenger.Send(new ObjectCollectionChangedMessage<IORiN3RootObjectData>(Id));
    }

    public ITelemetryEndpointData AddTelemetryEndpoint(
        string uri,
        string proxyAddress,
        ProxySetting proxySetting,
        TelemetryTypeFlag telemetryTypeFlag,
        TelemetryProtocolType protocolType)
    {
        // ToArray takes a snapshot, so the old value in the message is not changed by the Add
        // below. The new value is the live enumerable.
        var oldValue = TelemetryEndpoints.ToArray();
        var newValue = CreateTelemetryEndpoint(uri, proxyAddress, proxySetting, telemetryTypeFlag, protocolType);
        _telemetryEndpoints.Add(newValue);
        _diffKey.Update();
        _ = Messenger.Send(new ObjectCollectionChangedMessage<IORiN3RootObjectData>(Id));
        _ = Messenger.Send(new RootObjectTelemetryEndpointsChangedMessage(this, Id, oldValue, TelemetryEndpoints));
        return newValue;
    }

    public void RemoveTelemetryEndpoint(ITelemetryEndpointData data)
    {
        var oldValue = TelemetryEndpoints.ToArray();
        // If the endpoint is not in the list, nothing is removed, but the diff key is still
        // updated and both messages are still sent.
        _telemetryEndpoints.Remove(data);
        _diffKey.Update();
        _ = Messenger.Send(new ObjectCollectionChangedMessage<IORiN3RootObjectData>(Id));
        _ = Messenger.Send(new RootObjectTelemetryEndpointsChangedMessage(this, Id, oldValue, TelemetryEndpoints));
    }

    /// <summary>
    /// Returns only the direct children held by the base class. The Get... methods below return all
    /// descendants of a given kind.
    /// </summary>
    public IEnumerable<IORiN3ObjectData> GetChildren() => _children;

    public IEnumerable<IORiN3ControllerData> GetORiN3Controllers() => this.GetDescendantControllers();

    /// <summary>
    /// Single throws when no descendant controller has this id, or when more than one does.
    /// </summary>
    public IORiN3ControllerData GetORiN3Controller(IId<IORiN3ControllerData> id) => GetORiN3Controllers().Single(it => it.Id == id);

    /// <summary>
    /// Each Add, Insert, Move and Remove method delegates to the parent extension helpers and
    /// passes each child's Id as its key.
    /// </summary>
    public void AddORiN3ControllerData(IORiN3ControllerData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3ControllerData(int index, IORiN3ControllerData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3ControllerData(int oldIndex, int newIndex) => this.MoveData<IORiN3ControllerData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3ControllerData(IId<IORiN3ControllerData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3ModuleData> GetORiN3Modules() => this.GetDescendantModules();

    public IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id) => GetORiN3Modules().Single(it => it.Id == id);

    public void AddORiN3ModuleData(IORiN3ModuleData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3ModuleData(int index, IORiN3ModuleData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3ModuleData(int oldIndex, int newIndex) => this.MoveData<IORiN3ModuleData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3ModuleData(IId<IORiN3ModuleData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3EventData> GetORiN3Events() => this.GetDescendantEvents();

    public IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id) => GetORiN3Events().Single(it => it.Id == id);

    public void AddORiN3EventData(IORiN3EventData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3EventData(int index, IORiN3EventData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3EventData(int oldIndex, int newIndex) => this.MoveData<IORiN3EventData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3EventData(IId<IORiN3EventData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3FileData> GetORiN3Files() => this.GetDescendantFiles();

    public IORiN3FileData GetORiN3File(IId<IORiN3FileData> id) => GetORiN3Files().Single(it => it.Id == id);

    public void AddORiN3FileData(IORiN3FileData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3FileData(int index, IORiN3FileData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3FileData(int oldIndex, int newIndex) => this.MoveData<IORiN3FileData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3FileData(IId<IORiN3FileData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3JobData> GetORiN3Jobs() => this.GetDescendantJobs();

    public IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id) => GetORiN3Jobs().Single(it => it.Id == id);

    public void AddORiN3JobData(IORiN3JobData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3JobData(int index, IORiN3JobData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3JobData(int oldIndex, int newIndex) => this.MoveData<IORiN3JobData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3JobData(IId<IORiN3JobData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3StreamData> GetORiN3Streams() => this.GetDescendantStreams();

    public IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id) => GetORiN3Streams().Single(it => it.Id == id);

    public void AddORiN3StreamData(IORiN3StreamData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3StreamData(int index, IORiN3StreamData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3StreamData(int oldIndex, int newIndex) => this.MoveData<IORiN3StreamData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3StreamData(IId<IORiN3StreamData> id) => this.RemoveData(id, d => d.Id);

    public IEnumerable<IORiN3VariableData> GetORiN3Variables() => this.GetDescendantVariables();

    public IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id) => GetORiN3Variables().Single(it => it.Id == id);

    public void AddORiN3VariableData(IORiN3VariableData data) => this.AddData(data, d => d.Id);

    public void InsertORiN3VariableData(int index, IORiN3VariableData data) => this.InsertData(index, data, d => d.Id);

    public void MoveORiN3VariableData(int oldIndex, int newIndex) => this.MoveData<IORiN3VariableData>(oldIndex, newIndex, d => d.Id);

    public void RemoveORiN3VariableData(IId<IORiN3VariableData> id) => this.RemoveData(id, d => d.Id);

    /// <summary>
    /// These explicit retainer implementations add a child without updating the diff key. They are
    /// reachable only through the retainer interfaces.
    /// </summary>
    void IORiN3ControllerRetainer.AddORiN3ControllerDataWithoutUpdatingDiffKey(IORiN3ControllerData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3ModuleRetainer.AddORiN3ModuleDataWithoutUpdatingDiffKey(IORiN3ModuleData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3EventRetainer.AddORiN3EventDataWithoutUpdatingDiffKey(IORiN3EventData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3FileRetainer.AddORiN3FileDataWithoutUpdatingDiffKey(IORiN3FileData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3JobRetainer.AddORiN3JobDataWithoutUpdatingDiffKey(IORiN3JobData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3StreamRetainer.AddORiN3StreamDataWithoutUpdatingDiffKey(IORiN3StreamData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    void IORiN3VariableRetainer.AddORiN3VariableDataWithoutUpdatingDiffKey(IORiN3VariableData data) => this.AddDataWithoutUpdatingDiffKey(data, d => d.Id);

    /// <summary>
    /// The endpoint gets this object's diff key and a callback that sends
    /// RootObjectTelemetryEndpointUpdatedMessage for this root. The endpoint decides when to call
    /// it.
    /// </summary>
    private TelemetryEndpointData CreateTelemetryEndpoint(
        string uri,
        string proxyAddress,
        ProxySetting proxySetting,
        TelemetryTypeFlag telemetryTypeFlag,
        TelemetryProtocolType protocolType) => new(_diffKey, uri, proxyAddress, proxySetting, telemetryTypeFlag, protocolType, () =>
        {
            messengerSend();
            return;

            void messengerSend() => Messenger.Send(new RootObjectTelemetryEndpointUpdatedMessage(this, Id));
        });
}
