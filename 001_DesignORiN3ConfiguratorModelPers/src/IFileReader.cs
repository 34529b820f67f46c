/*
 * Reads a file into a setter whose element type is an enum, either plainly or with a hash
 * comparison whose outcome returns as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    public interface IFileReader
    {
        Task ReadAsync<T>(string filePath, IDataSetter<T> dataSetter,
            CancellationToken cancellationToken) where T : struct, System.Enum;

        /// <summary>
        /// Takes an IFileDataSetter rather than a plain setter, because that type exposes the
        /// DataInformation setter holding the Hash.
        /// </summary>
        Task<bool> ReadAsyncWithHashComparison<T>(string filePath, IFileDataSetter<T> dataSetter,
            CancellationToken cancellationToken) where T : struct, System.Enum;
    }
}
