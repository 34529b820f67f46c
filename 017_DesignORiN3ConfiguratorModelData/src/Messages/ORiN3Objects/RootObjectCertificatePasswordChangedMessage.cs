/*
 * Reports a CertificatePassword change on a root object. The old and new password strings sit in
 * the base message under PropertyName "CertificatePassword", together with the sender, while Id
 * identifies the IORiN3RootObjectData.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectCertificatePasswordChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectCertificatePasswordChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.CertificatePassword), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
