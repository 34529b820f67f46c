using System;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Messages
{
    /// <summary>
    /// The TargetId of the dock state Id changed from OldValue to NewValue.
    /// </summary>
    public class DockStateTargetIdChangedMessage : PropertyChangedMessage<Guid>
    {
        public DockStateTargetIdChangedMessage(object sender, string propertyName, Guid id, Guid oldValue, Guid newValue)
            : base(sender, propertyName, oldValue, newValue)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
