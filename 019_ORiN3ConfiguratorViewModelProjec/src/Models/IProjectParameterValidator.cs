#nullable enable

using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    /// <summary>
    /// Checks one entry of the project creation dialog and records its errors in the dialog parameters
    /// (see <see cref="DialogParametersValidationExtensions"/>).
    /// </summary>
    interface IProjectParameterValidator
    {
        void Validate(IDialogParameters dialogParameters);
    }
}
