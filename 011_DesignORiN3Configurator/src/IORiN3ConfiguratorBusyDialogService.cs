/*
 * Declares one method that runs a cancellable asynchronous action and returns a Prism dialog
 * result.
 */
#nullable enable

using Prism.Services.Dialogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Design.ORiN3.Configurator
{    
    public interface IORiN3ConfiguratorBusyDialogService
#nullable disable
    {
        /// <summary>
        /// Owner defaults to null, since nullable checks are disabled here.
        /// </summary>
        IDialogResult Show(Func<CancellationToken, Task> asyncAction, bool showErrorMessage = true, Window owner = default);
    }
}
