/*
 * Messenger payload that carries a floating panel's size, position and group number to recipients.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages
{
    internal class DockItemFloatingDataChangedMessage
    {
        public DockItemFloatingDataChangedMessage(IFloatingData floatingData)
        {
            FloatingData = floatingData;
        }

        public IFloatingData FloatingData { get; }
    }
}
