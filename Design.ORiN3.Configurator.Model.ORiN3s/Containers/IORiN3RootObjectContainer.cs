using Design.ORiN3.Provider.V1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// The container of a provider's root object.
    /// </summary>
    public interface IORiN3RootObjectContainer : IORiN3ContainerAttachable<IRootObject>
    {
        /// <summary>
        /// The address of the last attach, null before any.
        /// </summary>
        Uri? LastAttachedUri { get; set; }

        Task<object?[]> GetValuesAsync(int registrationId, CancellationToken token);

        Task<int> RegisterVariablesAsync(Guid[] variableIds, CancellationToken token);

        Task UnregisterVariablesAsync(int registrationId, CancellationToken token);

        /// <summary>
        /// Connects to the root object at the endpoint and checks that it is the configured provider.
        /// </summary>
        Task<IRootObject> AttachCoreAsync(string endpoint, CancellationToken token);
    }
}
