/*
 * Reports a file object Type change. The base stores the sender and the old and new strings under
 * PropertyName "Type", and Id identifies the IORiN3FileData concerned.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class FileTypeChangedMessage : PropertyChangedMessage<string>
    {
        public FileTypeChangedMessage(object sender, IId<IORiN3FileData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3FileData.Type), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3FileData> Id { get; }
    }
}
