/*
 * Declares a provider's controller. It is the child of its parent and the parent of its own
 * objects, and it can create controllers and other children and run named commands.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// A controller: connecting and disconnecting open and close the device behind it.
    /// </summary>
    public interface IController : IParent, IChild, IResourceOpener, IControllerCreator, IChildCreator, IExecutable
    {
        /// <summary>
        /// Each overload with a dictionary passes named arguments; the others pass none.
        /// </summary>
        Task ConnectAsync(CancellationToken token = default);

        Task ConnectAsync(IDictionary<string, object> argument, CancellationToken token = default);

        Task DisconnectAsync(CancellationToken token = default);

        Task DisconnectAsync(IDictionary<string, object> argument, CancellationToken token = default);
    }
}
