/*
 * Stream Tag change notice carrying the sender, the old tag, the new tag and the stream id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class StreamTagChangedMessage : PropertyChangedMessage<string>
    {
        /// <summary>
        /// The property name is taken from nameof rather than from a literal string.
        /// </summary>
        public StreamTagChangedMessage(object sender, IId<IORiN3StreamData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3StreamData.Tag), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3StreamData> Id { get; }
    }
}
