using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Provider.V1.Base;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// Binds one object of the project tree to its live ORiN3 object on a provider.
    /// </summary>
    public interface IORiN3Container
    {
        /// <summary>
        /// True when the object can be created now (its parent is attached and it is not).
        /// </summary>
        bool CanCreate { get; }

        bool Attached { get; }

        /// <summary>
        /// The children of the live object as of the last <see cref="RefreshCacheAsync"/>.
        /// </summary>
        IChild[] ChildrenCache { get; }

        Task CreateAsync(CancellationToken token = default);

        /// <summary>
        /// Creates the object and then every object below it in the project tree.
        /// </summary>
        Task CreateAllAsync(CancellationToken token = default);

        /// <summary>
        /// Deletes the objects below it and then the object itself.
        /// </summary>
        Task DeleteAsync(CancellationToken token = default);

        Task AttachAsync(CancellationToken token = default);

        /// <summary>
        /// Attaches to the given endpoint (root objects only).
        /// </summary>
        Task AttachAsync(string endPoint, CancellationToken token = default);

        Task DetachAsync(CancellationToken token = default);

        Task RefreshCacheAsync(CancellationToken token = default);

        Task<IEnumerable<string>> GetTagKeysAsync(CancellationToken token = default);

        IAsyncEnumerable<IORiN3Tag> GetTagsAsync(CancellationToken token = default);

        Task SetTagAsync(string key, ORiN3ValueType valueType, string value, CancellationToken token = default);

        Task RemoveTagAsync(string key, CancellationToken token = default);

        Task<int> GetStatusAsync(CancellationToken token = default);
    }

    /// <summary>
    /// A container whose live object is of type <typeparamref name="S"/>.
    /// </summary>
    public interface IORiN3Container<out S> : IORiN3Container
        where S : IORiN3Object
    {
        /// <summary>
        /// Throws InvalidOperationException while not attached.
        /// </summary>
        S Object { get; }
    }

    /// <summary>
    /// A container that can be bound to a live object found elsewhere.
    /// </summary>
    public interface IORiN3ContainerAttachable<S> : IORiN3Container<S>
        where S : IORiN3Object
    {
        Task AttachAsync(S obj, CancellationToken token = default);
    }
}
