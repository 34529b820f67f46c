/*
 * Reports a CertificateFile change on an IORiN3Data object. The base
 * PropertyChangedMessage<string> stores the sender and the old and new file strings with
 * PropertyName "CertificateFile", and Id picks the object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineCertificateFileChangedMessage : PropertyChangedMessage<string>
    {
        public RemoteEngineCertificateFileChangedMessage(object sender, IId<IORiN3Data> id, string oldValue, string newValue) : base(sender, nameof(IORiN3Data.CertificateFile), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
