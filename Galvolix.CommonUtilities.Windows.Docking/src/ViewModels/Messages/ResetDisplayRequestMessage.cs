namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages
{
    /// <summary>
    /// Asks the dock control to go back to the default layout.
    /// </summary>
    public class ResetDisplayRequestMessage
    {
    }
}
