using Design.ORiN3.Provider.V1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// The container of a variable; values travel as text in the form of the value serializers.
    /// </summary>
    public interface IORiN3VariableContainer : IORiN3ContainerAttachable<IVariable>
    {
        Guid VariableId { get; }

        Task<string> GetValueAsync(CancellationToken token = default);

        Task SetValueAsync(string value, CancellationToken token = default);

        /// <summary>
        /// Wraps a variable obtained elsewhere without a remote call.
        /// </summary>
        void CreateWrapperWithInnerObject(IVariable variable);
    }
}
