using Design.ORiN3.Provider.V1.Base;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// A container of an object that is opened and closed (controller, file, job, stream).
    /// </summary>
    public interface IORiN3OpenerContainer<S> : IORiN3ContainerAttachable<S>
        where S : IORiN3Object
    {
        bool Opened { get; }

        Task OpenAsync(CancellationToken token = default);

        /// <summary>
        /// The argument is a serialized dictionary.
        /// </summary>
        Task OpenAsync(string argument, CancellationToken token = default);

        Task CloseAsync(CancellationToken token = default);

        Task CloseAsync(string argument, CancellationToken token = default);
    }
}
