/*
 * Carries a stream's previous and new Option text plus the stream id, built on the
 * PropertyChangedMessage type from CommunityToolkit.Mvvm.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class StreamOptionChangedMessage : PropertyChangedMessage<string>
    {
        public StreamOptionChangedMessage(object sender, IId<IORiN3StreamData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3StreamData.Option), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// This is the only added member; everything else comes from the base message.
        /// </summary>
        public IId<IORiN3StreamData> Id { get; }
    }
}
