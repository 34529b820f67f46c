/*
 * Uses PropertyChangedMessage<bool> for SpecifyCertificate, so for example enabling it gives
 * OldValue false and NewValue true. PropertyName is "SpecifyCertificate" via nameof, and Id
 * identifies the IORiN3RootObjectData.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectSpecifyCertificateChangedMessage : PropertyChangedMessage<bool>
    {
        public RootObjectSpecifyCertificateChangedMessage(object sender, IId<IORiN3RootObjectData> id, bool oldValue, bool newValue) : base(sender, nameof(IORiN3RootObjectData.SpecifyCertificate), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
