#nullable enable

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    /// <summary>
    /// Checks the project location (the folder the project folder is created in) entered in the creation dialog.
    /// </summary>
    interface IProjectLocationValidator : IProjectParameterValidator
    {
        string Location { get; }
    }
}
