using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// Deletes live objects, and with them, optionally, their project data.
    /// </summary>
    public interface IORiN3ContainerDisposer
    {
        IORiN3Containers Containers { get; }

        /// <summary>
        /// True when any root object of the project is attached.
        /// </summary>
        bool CreatedAny { get; }

        Task DeleteAllAsync(CancellationToken token);

        /// <summary>
        /// Deletes the live object only; the project data stays.
        /// </summary>
        Task DeleteOnly<T>(IId<T> id, CancellationToken cancellationToken) where T : IData;

        /// <summary>
        /// Deletes the live object and then removes its data from the parent (when a parent is given).
        /// </summary>
        Task DeleteAndRemoveData<T, S>(IId<T> id, S? parent, CancellationToken cancellationToken)
            where T : IData
            where S : IORiN3ParentData;
    }
}
