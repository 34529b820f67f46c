using System;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Base
{
    /// <summary>
    /// An object that holds children.
    /// </summary>
    public interface IParent : IORiN3Object
    {
        /// <summary>Ids of the children of the object.</summary>
        Task<Guid[]> GetChildIdsAsync(CancellationToken token = default);

        /// <summary>The child with the id.</summary>
        Task<IChild> GetChildAsync(Guid id, CancellationToken token = default);
    }
}
