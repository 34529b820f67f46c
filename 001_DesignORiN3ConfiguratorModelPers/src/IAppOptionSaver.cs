/*
 * Saves app options asynchronously; no file path is passed in, so the implementation picks the
 * file.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    public interface IAppOptionSaver
    {
        Task SaveFileAsync(CancellationToken token);
    }
}
