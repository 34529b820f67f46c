/*
 * Reports a root object's LogLevel change. The level is carried as old and new strings, not an
 * enum, under PropertyName "LogLevel", and Id identifies the root object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectLogLevelChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectLogLevelChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.LogLevel), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
