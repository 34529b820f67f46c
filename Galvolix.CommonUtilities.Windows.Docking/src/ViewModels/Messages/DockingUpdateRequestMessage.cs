namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages
{
    /// <summary>
    /// Asks the dock control to rebuild its dock items from the current project's dock states.
    /// </summary>
    public class DockingUpdateRequestMessage
    {
    }
}
