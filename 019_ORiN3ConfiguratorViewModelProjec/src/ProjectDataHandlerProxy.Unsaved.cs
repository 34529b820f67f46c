using System.Windows;
using ORiN3.Configurator.ViewModel.Project.Properties;

namespace ORiN3.Configurator.ViewModel.Project
{
    internal partial class ProjectDataHandlerProxy
    {
        /// <summary>
        /// Saves the current project to its own file.
        /// </summary>
        private bool SaveProject() => Invoke(cancellationToken => projectDataHandler.SaveProjectAsync(cancellationToken));

        /// <summary>
        /// Called before the current project is left (new, open, close). With unsaved changes the user
        /// chooses: Yes saves them (a failed or cancelled save stops), No drops them, Cancel stops. When the
        /// project is left, the data kept beside its file (panel layout, monitoring) is saved. Returns true
        /// when the caller may go on.
        /// </summary>
        private bool ContinueWithHandlingUnsaved()
        {
            if (!projectDataHandler.IsSaved)
            {
                switch (messageBoxService.Show(Resources.Message_SaveChangesConfirmation, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        if (!SaveMain())
                        {
                            return false;
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        return false;
                }
            }

            Invoke(cancellationToken => projectDataHandler.SaveProjectAdditionalAsync(cancellationToken));
            return true;
        }
    }
}
