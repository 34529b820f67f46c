/*
 * Reports an edit to a stream's Comment as a string property-changed message, tagged with the
 * stream id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class StreamCommentChangedMessage : PropertyChangedMessage<string>
    {
        public StreamCommentChangedMessage(object sender, IId<IORiN3StreamData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3StreamData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Stream id, set in the constructor and read-only afterwards.
        /// </summary>
        public IId<IORiN3StreamData> Id { get; }
    }
}
