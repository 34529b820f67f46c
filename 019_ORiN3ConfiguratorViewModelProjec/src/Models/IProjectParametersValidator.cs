#nullable enable

using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    /// <summary>
    /// Checks the name and location entered in the creation dialog; the errors found are left in
    /// <paramref name="dialogParameters"/> under "ProjectName" and "Location".
    /// </summary>
    interface IProjectParametersValidator
    {
        void Validate(string projectName, string location, IDialogParameters dialogParameters);
    }
}
