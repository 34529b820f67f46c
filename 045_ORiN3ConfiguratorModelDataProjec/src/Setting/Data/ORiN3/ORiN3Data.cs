/*
 * Holds the editable connection settings of one remote engine entry (name, comment, host, ports,
 * protocol and client certificate) and parents its ORiN3 object tree. Each property setter ignores
 * an unchanged value; otherwise it stores the value, updates the inherited diff key and sends a
 * generic property-changed message plus a property-specific one carrying the old and new values.
 * SetEndpointConnection applies several endpoint settings at once and also reports a
 * RuntimeHostChangedMessage when the resulting URI or certificate bytes differ. Root objects are
 * added, inserted, moved and removed through helpers keyed by Id, while the typed lookups search
 * descendant objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal class ORiN3Data : ORiN3ObjectParentBase<IORiN3Data>, IORiN3Data
    {
        private static readonly string _defaultHost = IPAddress.Loopback.ToString();
        private static readonly int _defaultPort = 7103;
        private static readonly int _defaultManualPort = 8103;
        private static readonly bool _defaultManualPortSpecified = false;

        /// <summary>
        /// Only the full constructor writes these fields directly; afterwards the property setters
        /// write them, so each later change goes through the diff-key update and messaging.
        /// </summary>
        private string _name;
        private string _comment;
        private string _host;
        private int _port;
        private int _manualPort;
        private bool _manualPortSpecified;
        private ProtocolType _protocol;
        private string _certificateFile;
        private string _certificatePassword;

        /// <summary>
        /// Creates a fresh entry with a new Guid, an empty comment, the loopback host, port 7103,
        /// manual port 8103 not enabled, HTTP, and no certificate file or password.
        /// </summary>
        public ORiN3Data(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
            : this(messenger, diffKeyDataCreator, parentDiffKey,
                  Guid.NewGuid(), name, string.Empty,
                  _defaultHost, _defaultPort, _defaultManualPort, _defaultManualPortSpecified, ProtocolType.Http,
                  string.Empty, string.Empty)
        { }

        /// <summary>
        /// Assigns fields directly rather than through the setters, so building an instance sends
        /// no messages and leaves the diff key alone; the Guid is wrapped as an ORiN3Id for the
        /// base class.
        /// </summary>
        public ORiN3Data(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey,
            Guid orin3Id, string name, string comment, string host, int port, int manualPort, bool manualPortSpecified, ProtocolType protocol, string certificateFile, string certificatePassword)
            : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3Id(orin3Id))
        {
            _name = name;
            _comment = comment;
            _host = host;
            _port = port;
            _manualPort = manualPort;
            _manualPortSpecified = manualPortSpecified;
            _protocol = protocol;
            _certificateFile = certificateFile;
            _certificatePassword = certificatePassword;
        }

        public string Name
        {
            get => _name;
            set
            {
                // The old value is read before writing so that both the early return and the
                // specific message can use it; assigning an equal value touches neither the diff
                // key nor the messenger.
                var oldValue = Name;
                if (oldValue == value) { return; }
                _name = value;
                _diffKey.Update();
                // Each change sends two messages: a generic one keyed only by Id, and a specific
                // one with the sender, Id, old value and new value.
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineNameChangedMessage(this, Id, oldValue, value));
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineCommentChangedMessage(this, Id, oldValue, value));
            }
        }

        /// <summary>
        /// Host, Port and Protocol feed Uri, yet changing them through these setters alone sends no
        /// RuntimeHostChangedMessage; only SetEndpointConnection sends it.
        /// </summary>
        public string Host
        {
            get => _host;
            set
            {
                var oldValue = Host;
                if (oldValue == value) { return; }
                _host = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineHostChangedMessage(this, Id, oldValue, value));
            }
        }

        public int Port
        {
            get => _port;
            set
            {
                var oldValue = Port;
                if (oldValue == value) { return; }
                _port = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEnginePortChangedMessage(this, Id, oldValue, value));
            }
        }

        /// <summary>
        /// ManualPort and ManualPortSpecified are stored and messaged like the other settings but
        /// take no part in Uri or SetEndpointConnection.
        /// </summary>
        public int ManualPort
        {
            get => _manualPort;
            set
            {
                var oldValue = ManualPort;
                if (oldValue == value) { return; }
                _manualPort = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineManualPortChangedMessage(this, Id, oldValue, value));
            }
        }

        public bool ManualPortSpecified
        {
            get => _manualPortSpecified;
            set
            {
                var oldValue = ManualPortSpecified;
                if (oldValue == value) { return; }
                _manualPortSpecified = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineManualPortSpecifiedChangedMessage(this, Id, oldValue, value));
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineProtocolChangedMessage(this, Id, oldValue, value));
            }
        }

        /// <summary>
        /// Certificate reads CertificateFile together with CertificatePassword each time it is
        /// evaluated.
        /// </summary>
        public string CertificateFile
        {
            get => _certificateFile;
            set
            {
                var oldValue = CertificateFile;
                if (oldValue == value) { return; }
                _certificateFile = value;
                _diffKey.Update();
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineCertificateFileChangedMessage(this, Id, oldValue, value));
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3Data>(Id));
                Messenger.Send(new RemoteEngineCertificatePasswordChangedMessage(this, Id, oldValue, value));
            }
        }

        public Uri Uri => new UriBuilder
        {
            Host = Host,
            Port = Port,
            Scheme = Protocol == ProtocolType.Http
                    ? Uri.UriSchemeHttp
                    : Uri.UriSchemeHttps
        }.Uri;

        /// <summary>
        /// Catches any exception from building Uri and returns null, so SetEndpointConnection can
        /// compare endpoints even when one side is invalid.
        /// </summary>
        private Uri? UriOrDefault
        {
            get
            {
                try
                {
                    return Uri;
                }
                catch
                {
                    return default;
                }
            }
        }

        /// <summary>
        /// Loads a new X509Certificate2 from file and password on every access; any failure, such
        /// as an empty or missing path or a wrong password, yields null instead of throwing.
        /// </summary>
        public X509Certificate2? Certificate
        {
            get
            {
                try
                {
                    return new X509Certificate2(CertificateFile, CertificatePassword);
                }
                catch
                {
                    return default;
                }
            }
        }

        public void SetEndpointConnection(string host, int port, ProtocolType protocol, string clientCertificate, string certificatePassword)
        {
            // The old URI and certificate are captured first, because each setter below overwrites
            // its field at once.
            var oldUri = UriOrDefault;
            var oldCert = Certificate;
            // A null certificate compares as an empty byte array, so null on both sides counts as
            // unchanged, while a certificate appearing or disappearing counts as a change.
            var oldCertRaw = oldCert?.RawData ?? Array.Empty<byte>();

            // Each setter still sends its own pair of change messages, so one call can produce up
            // to five pairs before the combined message below.
            Host = host;
            Port = port;
            Protocol = protocol;
            CertificateFile = clientCertificate;
            CertificatePassword = certificatePassword;

            var newUri = UriOrDefault;
            var newCert = Certificate;
            var newCertRaw = newCert?.RawData ?? Array.Empty<byte>();

            // Uri's == compares by value. For example, keeping host and port but switching Http to
            // Https changes the URI and sends the message. Pointing CertificateFile at a different
            // file with identical bytes does not send it.
            if (oldUri != newUri || !oldCertRaw.SequenceEqual(newCertRaw))
            {
                Messenger.Send(new RuntimeHostChangedMessage(Id, oldUri, oldCert, newUri, newCert));
            }
        }

        /// <summary>
        /// Returns only the direct children, whereas the Get methods below search descendants.
        /// </summary>
        public IEnumerable<IORiN3ObjectData> GetChildren() => _children;

        public IEnumerable<IORiN3RootObjectData> GetORiN3RootObjects() => this.GetDescendantRootObjects();

        /// <summary>
        /// Single throws InvalidOperationException unless exactly one root object matches; every
        /// typed lookup below behaves the same way.
        /// </summary>
        public IORiN3RootObjectData GetORiN3RootObject(IId<IORiN3RootObjectData> id)
            => GetORiN3RootObjects()
                .Single(it => it.Id == id);
        /// <summary>
        /// Add, insert, move and remove delegate to shared helpers that receive a selector for the
        /// root object's Id.
        /// </summary>
        public void AddORiN3RootObjectData(IORiN3RootObjectData data)
            => this.AddData(data, d => d!.Id);

        public void InsertORiN3RootObjectData(int index, IORiN3RootObjectData data)
            => this.InsertData(index, data, d => d!.Id);

        public void MoveORiN3RootObjectData(int oldIndex, int newIndex)
            => this.MoveData<IORiN3RootObjectData>(oldIndex, newIndex, d => d.Id);

        public void RemoveORiN3RootObjectData(IId<IORiN3RootObjectData> id)
            => this.RemoveData(id, d => d.Id);



        /// <summary>
        /// Each plural Get method delegates to a descendant search for one object kind, and its
        /// single-item counterpart filters that result with Single.
        /// </summary>
        public IEnumerable<IORiN3ControllerData> GetORiN3Controllers() => this.GetDescendantControllers();

        public IORiN3ControllerData GetORiN3Controller(IId<IORiN3ControllerData> id)
            => GetORiN3Controllers()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3ModuleData> GetORiN3Modules() => this.GetDescendantModules();

        public IORiN3ModuleData GetORiN3Module(IId<IORiN3ModuleData> id)
            => GetORiN3Modules()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3EventData> GetORiN3Events() => this.GetDescendantEvents();

        public IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id)
            => GetORiN3Events()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3FileData> GetORiN3Files() => this.GetDescendantFiles();

        public IORiN3FileData GetORiN3File(IId<IORiN3FileData> id)
            => GetORiN3Files()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3JobData> GetORiN3Jobs() => this.GetDescendantJobs();

        public IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id)
            => GetORiN3Jobs()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3StreamData> GetORiN3Streams() => this.GetDescendantStreams();

        public IORiN3StreamData GetORiN3Stream(IId<IORiN3StreamData> id)
            => GetORiN3Streams()
                .Single(it => it.Id == id);

        public IEnumerable<IORiN3VariableData> GetORiN3Variables() => this.GetDescendantVariables();

        public IORiN3VariableData GetORiN3Variable(IId<IORiN3VariableData> id)
            => GetORiN3Variables()
                .Single(it => it.Id == id);



        /// <summary>
        /// Reachable only through the IORiN3RootObjectRetainer interface, this adds a root object
        /// the way AddORiN3RootObjectData does but leaves the diff key unchanged.
        /// </summary>
        void IORiN3RootObjectRetainer.AddORiN3RootObjectDataWithoutUpdatingDiffKey(IORiN3RootObjectData data)
            => this.AddDataWithoutUpdatingDiffKey(data, d => d!.Id);
    }

}
