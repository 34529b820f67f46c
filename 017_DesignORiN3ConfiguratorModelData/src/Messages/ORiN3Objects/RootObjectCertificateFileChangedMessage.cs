/*
 * Reports a CertificateFile change on a root object. The base PropertyChangedMessage<string>
 * stores the sender and the old and new file strings under PropertyName "CertificateFile", and Id
 * identifies the IORiN3RootObjectData.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectCertificateFileChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectCertificateFileChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.CertificateFile), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
