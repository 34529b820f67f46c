using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

namespace Design.ORiN3.Configurator.Core.Base
{
    /// <summary>
    /// An <see cref="ObservableRecipient"/> that is active (registered for the messages it receives) from its construction on.
    /// Derived classes turn it off by setting IsActive to false when they are disposed.
    /// </summary>
    public abstract class ObservableRecipientBase : ObservableRecipient
    {
        protected ObservableRecipientBase()
            : this(WeakReferenceMessenger.Default)
        {
        }

        protected ObservableRecipientBase(IMessenger messenger)
            : base(messenger)
        {
            IsActive = true;
        }
    }
}
