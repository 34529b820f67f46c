/*
 * Collects one remote engine's settings while they are read from persisted data, through one Set
 * call for each element. Elements with no stored value can be filled through SetDefault instead.
 * The certificate password arrives encrypted and is decrypted here with the same crypto service
 * used by ORiN3RemoteEngineElemGetter, so both sides must share matching keys. The results are
 * exposed as read-only properties for whoever builds the engine model.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3RemoteEngineElemSetter : ElemSetterBase<ORiN3RemoteEngineElem>, IORiN3RemoteEngineElemSetter
    {
        private ICryptoService _cryptoService;
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Comment { get; private set; }
        public string Host { get; private set; }
        public int Port { get; private set; }
        public int ManualPort { get; private set; }
        public bool ManualPortSpecified { get; private set; }
        public ProtocolType Protocol { get; private set; }
        public string CertificateFile { get; private set; }
        public string CertificatePassword { get; private set; }

        /// <summary>
        /// String properties start empty rather than null. Port and ManualPort start at 0,
        /// ManualPortSpecified at false and Protocol at the enum's zero value until Set or
        /// SetDefault assigns them.
        /// </summary>
        public ORiN3RemoteEngineElemSetter(ICryptoService cryptoService)
        {
            _cryptoService = cryptoService;
            Id = Guid.Empty;
            Name = string.Empty;
            Comment = string.Empty;
            Host = string.Empty;
            CertificateFile = string.Empty;
            CertificatePassword = string.Empty;
        }

        public override void Set(ORiN3RemoteEngineElem dataType, object? value)
        {
            string? decryptIfNotEmpty(string? target)
            {
                if (!string.IsNullOrEmpty(target))
                {
                    return _cryptoService.DecryptString(target);
                }
                return target;
            }
            switch (dataType)
            {
                case ORiN3RemoteEngineElem.Id:
                    Id = ToGuid(value, dataType);
                    break;
                case ORiN3RemoteEngineElem.Name:
                    // The null-forgiving operator only silences the compiler. If ToString returns
                    // null, Name does become null.
                    Name = ToString(value, dataType)!;
                    break;
                case ORiN3RemoteEngineElem.Comment:
                    Comment = ToString(value, dataType)!;
                    break;
                case ORiN3RemoteEngineElem.Host:
                    Host = ToString(value, dataType)!;
                    break;
                case ORiN3RemoteEngineElem.Port:
                    Port = ToInt(value, dataType);
                    break;
                case ORiN3RemoteEngineElem.ManualPort:
                    ManualPort = ToInt(value, dataType);
                    break;
                case ORiN3RemoteEngineElem.ManualPortSpecified:
                    ManualPortSpecified = ToBool(value, dataType);
                    break;
                case ORiN3RemoteEngineElem.Protocol:
                    // The value is parsed by its text rather than through a base-class helper,
                    // with ignoreCase set to true. For example, "http", "HTTP" and "Http" all give
                    // ProtocolType.Http. A name that matches no member throws ArgumentException,
                    // and a null value throws before parsing.
                    Protocol = (ProtocolType)Enum.Parse(typeof(ProtocolType), value!.ToString()!, true);
                    break;
                case ORiN3RemoteEngineElem.CertificateFile:
                    CertificateFile = ToString(value, dataType)!;
                    break;
                case ORiN3RemoteEngineElem.CertificatePassword:
                    // Empty or null text skips DecryptString and is stored as it is. Any other
                    // text must be a string the crypto service can decrypt.
                    CertificatePassword = decryptIfNotEmpty(ToString(value, dataType))!;
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        /// <summary>
        /// Supplies fallback values for elements absent from the persisted data. Each call sets one
        /// property, so a missing element never leaves a property at its constructor value.
        /// </summary>
        public override void SetDefault(ORiN3RemoteEngineElem dataType)
        {
            switch (dataType)
            {
                case ORiN3RemoteEngineElem.Id:
                    // A missing Id yields a fresh random Guid rather than Guid.Empty, so each
                    // defaulted engine gets a distinct id.
                    Id = Guid.NewGuid();
                    break;
                case ORiN3RemoteEngineElem.Name:
                    Name = $"RemoteEngine1";
                    break;
                case ORiN3RemoteEngineElem.Comment:
                    Comment = string.Empty;
                    break;
                case ORiN3RemoteEngineElem.Host:
                    // The default host is the IPv4 loopback address, so an engine without saved
                    // settings points at the local machine.
                    Host = "127.0.0.1";
                    break;
                case ORiN3RemoteEngineElem.Port:
                    // Port and ManualPort get separate defaults, 7103 and 8103.
                    // ManualPortSpecified defaults to false alongside them.
                    Port = 7103;
                    break;
                case ORiN3RemoteEngineElem.ManualPort:
                    ManualPort = 8103;
                    break;
                case ORiN3RemoteEngineElem.ManualPortSpecified:
                    ManualPortSpecified = false;
                    break;
                case ORiN3RemoteEngineElem.Protocol:
                    // Plain HTTP: the connections to the engine take every other value as https.
                    Protocol = ProtocolType.Http;
                    break;
                case ORiN3RemoteEngineElem.CertificateFile:
                    CertificateFile = string.Empty;
                    break;
                case ORiN3RemoteEngineElem.CertificatePassword:
                    CertificatePassword = string.Empty;
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
