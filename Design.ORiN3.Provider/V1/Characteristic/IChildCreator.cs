using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Characteristic
{
    /// <summary>
    /// An object that creates child objects (variables, events, files, streams, jobs and modules).
    /// </summary>
    public interface IChildCreator
    {
        /// <summary>Creates a variable whose value is a <typeparamref name="T"/>.</summary>
        Task<IVariable<T>> CreateVariableAsync<T>(string name, string typeName, string option, CancellationToken token = default);

        /// <summary>Creates an event.</summary>
        Task<IEvent> CreateEventAsync(string name, string typeName, string option, CancellationToken token = default);

        /// <summary>Creates a file.</summary>
        Task<IFile> CreateFileAsync(string name, string typeName, string option, CancellationToken token = default);

        /// <summary>Creates a stream.</summary>
        Task<IStream> CreateStreamAsync(string name, string typeName, string option, CancellationToken token = default);

        /// <summary>Creates a job.</summary>
        Task<IJob> CreateJobAsync(string name, string typeName, string option, CancellationToken token = default);

        /// <summary>Creates a module.</summary>
        Task<IModule> CreateModuleAsync(string name, string typeName, string option, CancellationToken token = default);
    }
}
