using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Characteristic
{
    /// <summary>
    /// An object that creates controllers from a type name and an option.
    /// </summary>
    public interface IControllerCreator
    {
        /// <summary>Creates a controller.</summary>
        Task<IController> CreateControllerAsync(string name, string typeName, string option, CancellationToken token = default);
    }
}
