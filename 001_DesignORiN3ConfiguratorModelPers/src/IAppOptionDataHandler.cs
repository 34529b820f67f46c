/*
 * Declares asynchronous, cancellable loading and saving of app option data to a file given as an
 * IFileInfo, and requires disposal.
 */
using System;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// AppOption用
    /// </summary>
    public interface IAppOptionDataHandler : IDisposable
    {
        Task LoadAppOptionAsync(IFileInfo fileInfo, CancellationToken token);
        Task SaveAppOptionAsync(IFileInfo fileInfo, CancellationToken token);
    }
}
