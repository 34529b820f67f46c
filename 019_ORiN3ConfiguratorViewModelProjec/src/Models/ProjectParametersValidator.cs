/*
 * Clears the dialog parameters, then runs a name check and a location check in turn, each writing
 * its errors into that same object. Errors from an earlier call therefore never linger.
 */
#nullable enable

using Prism.Navigation;
using Prism.Services.Dialogs;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    class ProjectParametersValidator : IProjectParametersValidator
    {
        public void Validate(string projectName, string location, IDialogParameters dialogParameters)
        {
            dialogParameters.Clear();

            // Both validators are built fresh on each call from the given strings rather than
            // resolved from the service container.
            new IProjectParameterValidator[] {
                ProjectNameValidator(projectName),
                LocationValidator(location),
            }
            .ToList()
            .ForEach(condition => condition.Validate(dialogParameters));
        }

        private IProjectNameValidator ProjectNameValidator(string projectName) => new ProjectNameValidator(projectName);

        private IProjectLocationValidator LocationValidator(string location) => new ProjectLocationValidator(location);
    }
}
