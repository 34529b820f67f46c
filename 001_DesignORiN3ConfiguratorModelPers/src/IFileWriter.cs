/*
 * Writes to a file path from an IDataGetter whose element type is an enum, asynchronously and with
 * cancellation.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    public interface IFileWriter
    {
        Task WriteAsync<T>(string filePath, IDataGetter<T> dataGetter, CancellationToken cancellationToken) where T : struct, System.Enum;
    }
}
