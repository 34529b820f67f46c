namespace Design.ORiN3.Configurator.Model.Project
{
    /// <summary>
    /// The project commands of the user interface (new, open, save, save as, close), with their dialogs:
    /// unsaved-changes prompt, file choice, project creation, remote engine setting. Implemented by
    /// ORiN3.Configurator.ViewModel.Project.ProjectDataHandlerProxy (part 019).
    /// </summary>
    public interface IProjectDataHandlerProxy
    {
        /// <summary>
        /// Opens the last used project at start-up; falls back to a new project.
        /// </summary>
        void OpenLastUsed();

        void Open();

        void Open(string path);

        void New();

        void Save();

        void SaveAs();

        /// <summary>
        /// Returns false when the user chose to keep the project open.
        /// </summary>
        bool Close();
    }
}
