using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Base
{
    /// <summary>
    /// An object that has a parent and can be deleted.
    /// </summary>
    public interface IChild : IORiN3Object
    {
        /// <summary>The parent of the object.</summary>
        Task<IParent> GetParentAsync(CancellationToken token = default);

        /// <summary>Deletes the object in the provider.</summary>
        Task DeleteAsync(CancellationToken token = default);
    }
}
