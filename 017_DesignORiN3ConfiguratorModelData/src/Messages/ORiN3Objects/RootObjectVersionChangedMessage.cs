/*
 * String property-changed message that reports a change to a root object's Version, together with
 * the root object id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectVersionChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectVersionChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.Version), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Id lets a receiver find the root object without inspecting the sender.
        /// </summary>
        public IId<IORiN3RootObjectData> Id { get; }
    }
}
