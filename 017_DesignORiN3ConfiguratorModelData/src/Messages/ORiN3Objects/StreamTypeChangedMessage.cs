/*
 * Property-changed message for a stream's Type string, holding both values and the stream id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class StreamTypeChangedMessage : PropertyChangedMessage<string>
    {
        public StreamTypeChangedMessage(object sender, IId<IORiN3StreamData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3StreamData.Type), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Stream id, so that receivers can match the change to a stream.
        /// </summary>
        public IId<IORiN3StreamData> Id { get; }
    }
}
