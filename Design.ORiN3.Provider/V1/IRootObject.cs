using System;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// The root object of a running provider: it creates controllers, reads and writes registered variables in
    /// bulk, and shuts the provider down.
    /// </summary>
    public interface IRootObject : IParent, IControllerCreator, IChildCreator, IExecutable, IDisposable
    {
        /// <summary>Registers the variables for bulk reads and writes and returns the registration id.</summary>
        Task<int> RegisterValuesAsync(Guid[] variableIds, CancellationToken token = default);

        /// <summary>Removes a registration.</summary>
        Task UnregisterValuesAsync(int registrationId, CancellationToken token = default);

        /// <summary>Reads the values of the registered variables, one result per variable.</summary>
        Task<IGetValuesResult[]> GetValuesAsync(int registrationId, CancellationToken token = default);

        /// <summary>Writes the values to the registered variables, one result per variable.</summary>
        Task<ISetValuesResult[]> SetValuesAsync(int registrationId, object[] values, CancellationToken token = default);

        /// <summary>Statuses of the objects with the ids.</summary>
        Task<int[]> GetStatusesAsync(Guid[] ids, CancellationToken token = default);

        /// <summary>Shuts the provider down.</summary>
        Task ShutdownAsync(CancellationToken token = default);

        /// <summary>Information about the running provider.</summary>
        Task<IRootObjectInformation> GetInformationAsync(CancellationToken token = default);
    }
}
