/*
 * Reports a CertificatePassword change on an IORiN3Data object. The old and new password strings
 * are stored in the base message under PropertyName "CertificatePassword", alongside the sender
 * and Id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineCertificatePasswordChangedMessage : PropertyChangedMessage<string>
    {
        public RemoteEngineCertificatePasswordChangedMessage(object sender, IId<IORiN3Data> id, string oldValue, string newValue) : base(sender, nameof(IORiN3Data.CertificatePassword), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
