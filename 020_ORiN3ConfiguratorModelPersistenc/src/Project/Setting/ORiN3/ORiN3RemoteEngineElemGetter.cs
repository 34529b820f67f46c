/*
 * Serves the fields of one remote engine's settings to a persistence writer, one element per Get
 * call. Values are read directly from the IORiN3Data given at construction. The one exception is
 * the certificate password, which goes through the crypto service first, so it is never written in
 * plain text unless it is empty. ORiN3RemoteEngineElemSetter reverses this when reading.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3RemoteEngineElemGetter : IDataGetter<ORiN3RemoteEngineElem>
    {
        private ICryptoService _cryptoService;
        private IORiN3Data _orin3Data;

        public ORiN3RemoteEngineElemGetter(ICryptoService cryptoService, IORiN3Data orin3Data)
        {
            _cryptoService = cryptoService;
            _orin3Data = orin3Data;
        }

        public object? Get(ORiN3RemoteEngineElem dataType)
        {
            // Null and empty passwords are returned unchanged, without calling the crypto service.
            // That lets the setter tell "no password" apart from an encrypted one, because it
            // skips decryption for empty input.
            string? encryptIfNotEnpty(string? target)
            {
                if (!string.IsNullOrEmpty(target))
                {
                    return _cryptoService.EncryptString(target);
                }
                return target;
            }

            object? getter;
            switch (dataType)
            {
                case ORiN3RemoteEngineElem.Id:
                    // Returns the Guid itself rather than its text, unlike the tree getter, which
                    // writes ids as strings.
                    getter = _orin3Data.Id;
                    break;
                case ORiN3RemoteEngineElem.Name:
                    getter = _orin3Data.Name;
                    break;
                case ORiN3RemoteEngineElem.Comment:
                    getter = _orin3Data.Comment;
                    break;
                case ORiN3RemoteEngineElem.Host:
                    getter = _orin3Data.Host;
                    break;
                case ORiN3RemoteEngineElem.Port:
                    getter = _orin3Data.Port;
                    break;
                case ORiN3RemoteEngineElem.ManualPort:
                    getter = _orin3Data.ManualPort;
                    break;
                case ORiN3RemoteEngineElem.ManualPortSpecified:
                    getter = _orin3Data.ManualPortSpecified;
                    break;
                case ORiN3RemoteEngineElem.Protocol:
                    getter = _orin3Data.Protocol;
                    break;
                case ORiN3RemoteEngineElem.CertificateFile:
                    getter = _orin3Data.CertificateFile;
                    break;
                case ORiN3RemoteEngineElem.CertificatePassword:
                    // Only this element is transformed. Every other element is returned exactly as
                    // stored on the data object.
                    getter = encryptIfNotEnpty(_orin3Data.CertificatePassword);
                    break;
                default:
                    throw new ProjectDataSerializationException($"{nameof(ORiN3RemoteEngineElemGetter)} does not support {dataType}.");
            }
            return getter;
        }
    }
}
