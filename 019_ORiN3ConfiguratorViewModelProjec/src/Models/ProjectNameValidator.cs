/*
 * Checks one project name and records at most one error under the "ProjectName" key of the given
 * dialog parameters. A blank or whitespace-only name gets the required-name error; otherwise any
 * forbidden character gets an error listing the whole forbidden set.
 */
#nullable enable

using ORiN3.Configurator.ViewModel.Project.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    class ProjectNameValidator : IProjectNameValidator
    {
        private const string StrictWebNGChars = @":;/#%<>?+=\|";

        public string ProjectName { get; }

        public ProjectNameValidator(string projectName)
        {
            ProjectName = projectName;
        }

        public void Validate(IDialogParameters dialogParameters)
        {
            if (string.IsNullOrWhiteSpace(ProjectName))
            {
                dialogParameters.SetError("ProjectName", Resources.ValidateMessage_ProjectNameRequired);
            }
            else
            {
                // Loops over the forbidden set, not the name, and breaks on the first hit so the
                // error is set once. For example, "a:b#c" stops at ':' and never tests '#'.
                foreach (var c in StrictWebNGChars)
                {
                    if (ProjectName.Contains(c))
                    {
                        dialogParameters.SetError("ProjectName", string.Format(Resources.ValidateMessage_ProjectNameContainsInvalidChars, StrictWebNGChars));
                        break;
                    }
                }
            }
        }
    }
}
