using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Project
{
    /// <summary>
    /// Weight of a notification of reading or writing a project.
    /// </summary>
    public enum NotificationLevel
    {
        Information,
        Warning,
        Error,
    }

    /// <summary>
    /// One message of reading or writing a project.
    /// </summary>
    public interface INotification
    {
        NotificationLevel Level { get; }

        string Message { get; }
    }

    /// <summary>
    /// Outcome of reading or writing a project. Nothing is taken over until <see cref="Apply"/> is called.
    /// </summary>
    public interface IProjectDataIOResult
    {
        IEnumerable<INotification> Notifications { get; }

        bool IsCanceled { get; }

        bool HasError { get; }

        bool HasWarning { get; }

        /// <summary>
        /// Takes the outcome over (the read data becomes the current project; the written project becomes the current file).
        /// </summary>
        void Apply();
    }

    /// <summary>
    /// Outcome of reading a project.
    /// </summary>
    public interface IProjectDataReadingResult : IProjectDataIOResult
    {
        /// <summary>
        /// A file's content does not match the hash written into it.
        /// </summary>
        bool HasHashDifference { get; }

        /// <summary>
        /// Gives the reading up (the project stays unused and leaves the recently used projects).
        /// </summary>
        void Fail();

        /// <summary>
        /// Gives the reading up without taking anything over.
        /// </summary>
        void Cancel();

        /// <summary>
        /// The outcome of reading nothing (the reading never ran): it counts as canceled, so nothing is taken over.
        /// </summary>
        static IProjectDataReadingResult Empty { get; } = new EmptyReadingResult();

        private sealed class EmptyReadingResult : IProjectDataReadingResult
        {
            public IEnumerable<INotification> Notifications => Enumerable.Empty<INotification>();

            public bool IsCanceled => true;

            public bool HasError => false;

            public bool HasWarning => false;

            public bool HasHashDifference => false;

            public void Apply()
            {
            }

            public void Fail()
            {
            }

            public void Cancel()
            {
            }
        }
    }

    /// <summary>
    /// Outcome of writing a project.
    /// </summary>
    public interface IProjectDataWritingResult : IProjectDataIOResult
    {
        /// <summary>
        /// The outcome of writing nothing.
        /// </summary>
        static IProjectDataWritingResult Empty { get; } = new EmptyWritingResult();

        private sealed class EmptyWritingResult : IProjectDataWritingResult
        {
            public IEnumerable<INotification> Notifications => Enumerable.Empty<INotification>();

            public bool IsCanceled => false;

            public bool HasError => false;

            public bool HasWarning => false;

            public void Apply()
            {
            }
        }
    }

    /// <summary>
    /// New, open, save and save-as of the current project.
    /// </summary>
    public interface IProjectDataHandler
    {
        /// <summary>
        /// The current project has never been saved to or read from a file.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// The current project has no changes since it was last saved or read.
        /// </summary>
        bool IsSaved { get; }

        /// <summary>
        /// Folder of the current project file (null while new).
        /// </summary>
        string? ProjectRoot { get; }

        /// <summary>
        /// Replaces the current project by a new, empty one.
        /// </summary>
        void Clear();

        /// <summary>
        /// Releases the current project file.
        /// </summary>
        void Close();

        Task<IProjectDataReadingResult> LoadProjectAsync(string projectFilePath, CancellationToken cancellationToken);

        /// <summary>
        /// Saves the current project to its file.
        /// </summary>
        Task<IProjectDataWritingResult> SaveProjectAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Saves the current project as &lt;location&gt;/&lt;projectName&gt;/&lt;projectName&gt;.proj.
        /// </summary>
        Task<IProjectDataWritingResult> SaveProjectAsync(string projectName, string location, CancellationToken cancellationToken);

        /// <summary>
        /// Saves the data kept beside the project file (display state, monitoring data) when the project has a folder.
        /// </summary>
        Task<IProjectDataWritingResult> SaveProjectAdditionalAsync(CancellationToken cancellationToken);
    }
}
