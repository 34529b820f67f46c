/*
 * Message for a change of a stream's display Name, with the old and new strings and the stream id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class StreamNameChangedMessage : PropertyChangedMessage<string>
    {
        /// <summary>
        /// The base receives the property name through nameof, so it matches IORiN3StreamData.Name.
        /// </summary>
        public StreamNameChangedMessage(object sender, IId<IORiN3StreamData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3StreamData.Name), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3StreamData> Id { get; }
    }
}
