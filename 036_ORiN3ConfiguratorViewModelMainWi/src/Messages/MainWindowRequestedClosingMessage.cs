namespace ORiN3.Configurator.ViewModel.MainWindow.Messages
{
    /// <summary>
    /// Asks the main window to close (the File menu's Exit); the main window's view model closes it.
    /// </summary>
    public class MainWindowRequestedClosingMessage
    {
    }
}
