/*
 * Reports a root object's ProviderId change. The base PropertyChangedMessage<string> stores the
 * sender and the old and new identifier strings under PropertyName "ProviderId", and Id identifies
 * the root object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectProviderIdChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectProviderIdChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.ProviderId), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
