namespace Design.ORiN3.Configurator.ViewModel.Docking.Messages
{
    /// <summary>
    /// Sent after a modal dialog opened over the docking area has closed.
    /// </summary>
    public class CloseDialogMessage
    {
    }
}
