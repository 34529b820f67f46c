namespace Design.ORiN3.Configurator.ViewModel.Option
{
    /// <summary>
    /// Shows the option dialog.
    /// </summary>
    public interface IOptionDialogService
    {
        void Show();
    }
}
