#nullable enable

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    /// <summary>
    /// Checks the project name entered in the creation dialog.
    /// </summary>
    interface IProjectNameValidator : IProjectParameterValidator
    {
        string ProjectName { get; }
    }
}
