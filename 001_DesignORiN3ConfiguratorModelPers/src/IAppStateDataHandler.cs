/*
 * Declares asynchronous, cancellable loading and saving of app state data to a file given as an
 * IFileInfo, and requires disposal.
 */
using System;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// AppState用
    /// </summary>
    public interface IAppStateDataHandler : IDisposable
    {
        Task LoadAppStateAsync(IFileInfo fileInfo, CancellationToken token);
        Task SaveAppStateAsync(IFileInfo fileInfo, CancellationToken token);
    }
}
