using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Provider.V1.Characteristic
{
    /// <summary>
    /// An object that runs named commands.
    /// </summary>
    public interface IExecutable
    {
        /// <summary>Runs the command without arguments and returns its results.</summary>
        Task<IDictionary<string, object>> ExecuteAsync(string commandName, CancellationToken token = default);

        /// <summary>Runs the command with the arguments and returns its results.</summary>
        Task<IDictionary<string, object>> ExecuteAsync(string commandName, IDictionary<string, object> argument, CancellationToken token = default);
    }
}
