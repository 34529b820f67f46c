#nullable enable

using System.IO;
using ORiN3.Configurator.ViewModel.Project.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    class ProjectLocationValidator : IProjectLocationValidator
    {
        public string Location { get; }

        public ProjectLocationValidator(string location)
        {
            Location = location;
        }

        public void Validate(IDialogParameters dialogParameters)
        {
            // A location made only of whitespace is treated as missing.
            if (string.IsNullOrWhiteSpace(Location))
            {
                dialogParameters.SetError("Location", Resources.ValidateMessage_LocationRequired);
            }
            // The project folder is created under the location, so it must be a full path of a folder
            // without characters that paths cannot hold.
            else if (Location.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathFullyQualified(Location))
            {
                dialogParameters.SetError("Location", Resources.ValidateMessage_LocationInvalid);
            }
        }
    }
}
