using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Characteristic
{
    /// <summary>
    /// An object that opens and closes the resource behind it.
    /// </summary>
    public interface IResourceOpener
    {
        /// <summary>Opens the resource.</summary>
        Task OpenAsync(CancellationToken token = default);

        /// <summary>Opens the resource with the arguments.</summary>
        Task OpenAsync(IDictionary<string, object> argument, CancellationToken token = default);

        /// <summary>Closes the resource.</summary>
        Task CloseAsync(CancellationToken token = default);

        /// <summary>Closes the resource with the arguments.</summary>
        Task CloseAsync(IDictionary<string, object> argument, CancellationToken token = default);
    }
}
