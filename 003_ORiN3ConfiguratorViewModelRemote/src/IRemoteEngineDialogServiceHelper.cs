/*
 * Declares helper operations that each return a Prism IDialogResult; three of them pair that
 * result with gathered data such as system log parameters, provider configs or provider process
 * targets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.RemoteEngineEx.V1;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using Prism.Services.Dialogs;
using ORiN3.Provider.Config;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService
{
    internal interface IRemoteEngineDialogServiceHelper
    {
        (IDialogResult result, SystemLogDialogParameters parameters) GetSystemLogInformation();

        (IDialogResult result, List<ORiN3ProviderConfig> configs) GetProviderConfigs();

        (IDialogResult result, List<IProviderProcessInformation> targets) GetProviderProcesses();

        /// <summary>
        /// Accepts an asynchronous procedure that takes an IRemoteEngineEx and a CancellationToken,
        /// and returns an IDialogResult instead of the procedure's Task.
        /// </summary>
        IDialogResult CallRemoteEngineProcedure(Func<IRemoteEngineEx, CancellationToken, Task> procedure);
    }
}
