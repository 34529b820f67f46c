namespace ORiN3.Configurator.ViewModel.MainWindow.ViewModels
{
    /// <summary>
    /// The working areas of the attached screens, used to check that a restored window lies on a screen.
    /// </summary>
    internal interface IScreenProvider
    {
        System.Drawing.Rectangle[] AllWorkingAreas { get; }
    }
}
