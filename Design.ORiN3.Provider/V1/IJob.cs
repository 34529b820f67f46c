/*
 * Declares a job in a provider. It starts and stops on its own, besides opening and closing like
 * any resource, and exposes its standard output, its standard error and a result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// A job: started and stopped, with its standard output, standard error and result.
    /// </summary>
    public interface IJob : IChild, IResourceOpener
    {
        /// <summary>
        /// Starting is separate from the OpenAsync of IResourceOpener; the overload with a
        /// dictionary passes named arguments to the run.
        /// </summary>
        Task StartAsync(CancellationToken token = default);

        Task StartAsync(IDictionary<string, object> argument, CancellationToken token = default);

        Task StopAsync(CancellationToken token = default);

        Task StopAsync(IDictionary<string, object> argument, CancellationToken token = default);

        /// <summary>
        /// Output and error come back as whole strings, and the result as an untyped object.
        /// </summary>
        Task<string> GetStandardOutputAsync(CancellationToken token = default);

        Task<string> GetStandardErrorAsync(CancellationToken token = default);

        Task<object> GetResultAsync(CancellationToken token = default);
    }
}
