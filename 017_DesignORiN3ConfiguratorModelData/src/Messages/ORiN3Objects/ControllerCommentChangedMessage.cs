/*
 * Builds on the toolkit's PropertyChangedMessage<string>: the base keeps the sender and the old
 * and new text, with PropertyName fixed to "Comment" through nameof, while Id tells which
 * controller changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ControllerCommentChangedMessage : PropertyChangedMessage<string>
    {
        public ControllerCommentChangedMessage(object sender, IId<IORiN3ControllerData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3ControllerData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3ControllerData> Id { get; }
    }
}
