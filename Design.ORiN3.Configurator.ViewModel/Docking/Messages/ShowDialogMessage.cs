namespace Design.ORiN3.Configurator.ViewModel.Docking.Messages
{
    /// <summary>
    /// Sent before a modal dialog opens over the docking area.
    /// </summary>
    public class ShowDialogMessage
    {
    }
}
