/*
 * Wraps the project data handler with the user-facing flow for opening, creating, saving and
 * closing projects. The open, new and close entry points first call ContinueWithHandlingUnsaved
 * and stop when it returns false. Loads and saves run inside the busy dialog, and their read or
 * write result is turned into message boxes plus a final apply, fail or cancel call on that
 * result. Saving a project whose IsNew flag is set goes through the "ProjectCreationDialog" for a
 * name and location. The New command also offers the remote engine setting dialog and sends a
 * message for any engine added there.
 */
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.Project;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.Model.Project;
using ORiN3.Configurator.ViewModel.Project.Properties;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.Project
{
    internal partial class ProjectDataHandlerProxy(
        IFileSystem fileSystem,
        IAppStateVault appStateVault,
        IProjectsVault projectsVault,
        IProjectDataHandler projectDataHandler,
        IDialogService dialogService,
        IORiN3ContainerDisposer orin3ContainerDisposer,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorCommonDialogService commonDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IRemoteEngineDialogService remoteEngineDialogService,
        ILogger<ProjectDataHandlerProxy> logger,
        IMessenger messenger) : IProjectDataHandlerProxy
    {
        public void OpenLastUsed() => OpenLastUsedMain();

        public void Open() => OpenMain();

        public void Open(string path) => OpenMain(path);

        public void New() => NewMain();

        public void Save() => SaveMain();

        public void SaveAs() => SaveAsMain();

        public bool Close() => CloseMain();

        private static IEnumerable<string> GetErrorMessages(IProjectDataIOResult result) => ExtractSpecificLevelMessages(result, NotificationLevel.Error);

        private static IEnumerable<string> GetWarningMessages(IProjectDataIOResult result) => ExtractSpecificLevelMessages(result, NotificationLevel.Warning);

        /// <summary>
        /// Keeps matching notifications in their original order. A result with no notifications at
        /// that level yields an empty sequence, so the joined text adds nothing after its header
        /// line.
        /// </summary>
        private static IEnumerable<string> ExtractSpecificLevelMessages(IProjectDataIOResult result, NotificationLevel level)
        {
            return result.Notifications.Where(x => x.Level == level).Select(x => x.Message);
        }

        #region File Operation
        private void OpenLastUsedMain()
        {
            var lastUsedFilePath = appStateVault.LastUsedProject.ProjectFilePath;

            // A missing stored path or a file that no longer exists leads to a cleared handler
            // instead of a load attempt.
            if (string.IsNullOrWhiteSpace(lastUsedFilePath) ||
                !fileSystem.File.Exists(lastUsedFilePath))
            {
                CreateNewProject();
                return;
            }

            // Error dialogs are suppressed on this startup path. A failed or cancelled load,
            // including answering No to the hash prompt, also falls back to a cleared handler.
            var opened = OpenProject(lastUsedFilePath, true);
            if (!opened)
            {
                CreateNewProject();
                return;
            }
        }

        private void OpenMain()
        {
            if (ContinueWithHandlingUnsaved() == false)
            {
                return;
            }

            // The open dialog starts in the current project root, or in an empty path when there
            // is none.
            var result = commonDialogService.ShowOpenFileDialog(Resources.Filter_ProjectFile, projectDataHandler.ProjectRoot ?? String.Empty);
            if (!result.Result)
            {
                return;
            }

            // The bool from OpenProject is not used here; error messages for this path are shown
            // inside HandleReadingResult.
            OpenProject(result.FileName);
        }

        private void OpenMain(string path)
        {
            if (ContinueWithHandlingUnsaved() == false)
            {
                return;
            }

            OpenProject(path);
        }

        private void NewMain()
        {
            if (ContinueWithHandlingUnsaved() == false)
            {
                return;
            }

            CreateNewProject();
            // Only the New command offers the remote engine dialog. The fallback in
            // OpenLastUsedMain clears the project without it.
            ShowRemoteEngineDialog();
        }

        private bool OpenProject(string fileName, bool suppressErrorDialog = false)
        {
            // Starts as the Empty result and is overwritten by the lambda once loading finishes.
            // It is read only after Show returns.
            IProjectDataReadingResult readingResult = IProjectDataReadingResult.Empty;

            var dialogResult
                = busyDialogService
                .Show(async cancellationToken =>
                {
                    var result = await projectDataHandler
                    .LoadProjectAsync(fileName, cancellationToken)
                    .ConfigureAwait(false);
                    readingResult = result;
                });

            // An aborted busy dialog returns false before the reading result is inspected, so
            // neither Fail nor Cancel is called on it.
            if (dialogResult.Result == ButtonResult.Abort)
            {
                return false;
            }

            return HandleReadingResult(readingResult, suppressErrorDialog);
        }

        private void CreateNewProject()
        {
            projectDataHandler.Clear();
        }

        private void ShowRemoteEngineDialog()
        {
            var dialogResult = remoteEngineDialogService.ShowRemoteEngineSettingDialog(null, out var data);

            if (dialogResult)
            {
                // The engine data is added to the project's ORiN3 objects before the message
                // carrying its Id is sent.
                projectsVault.GetORiN3Objects().AddORiN3Data(data);

                messenger.Send(new UserAddedTreeItemMessage(data.Id));
            }
        }

        enum ReadingResultAction
        {
            Apply,
            Fail,
            Cancel,
        }

        /// <summary>
        /// Picks one action in priority order: cancellation first, then error, then a changed hash
        /// that the user rejects; anything else applies. For example, no error plus a hash
        /// difference plus a Yes answer applies, while No cancels.
        /// </summary>
        private bool HandleReadingResult(IProjectDataReadingResult result, bool suppressErrorDialog)
        {
            var action = ReadingResultAction.Apply;

            if (result.IsCanceled)
            {
                action = ReadingResultAction.Cancel;
            }
            else if (result.HasError)
            {
                if (!suppressErrorDialog)
                {
                    messageBoxService.Show(Resources.Message_ErrorOccurredWhileLoading + Environment.NewLine + string.Join(Environment.NewLine, GetErrorMessages(result)), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                action = ReadingResultAction.Fail;
            }
            else if (result.HasHashDifference)
            {
                var dialogResult = messageBoxService.Show(Resources.Message_ProjectContentsModified, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (dialogResult == MessageBoxResult.No)
                {
                    action = ReadingResultAction.Cancel;
                }
            }

            // エラーが無くてワーニングが出ているなら、ワーニングを表示する
            if (!result.HasError && result.HasWarning)
            {
                // Because this check sits outside the chain above, warnings are still shown when
                // the action is Cancel, for example after answering No to the hash prompt.
                messageBoxService.Show(Resources.Message_WarningOccurredWhileLoading + Environment.NewLine + string.Join(Environment.NewLine, GetWarningMessages(result)), MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            switch (action)
            {
                case ReadingResultAction.Apply:
                    return ApplyResults(result.Apply);
                case ReadingResultAction.Fail:
                    result.Fail();
                    return false;
                case ReadingResultAction.Cancel:
                    result.Cancel();
                    return false;
            }

            // Reached only if ReadingResultAction gains a member without a matching case.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the result's apply step and catches any exception, showing it in a message box and
        /// returning false instead of rethrowing.
        /// </summary>
        private bool ApplyResults(Action applyAction)
        {
            try
            {
                applyAction.Invoke();
                return true;
            }
            catch (Exception e)
            {
                messageBoxService.Show(Resources.Message_ErrorOccurredWhileApplying + Environment.NewLine + Helper.BuildExceptionMessage(e), MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }

        private bool SaveMain()
        {
            // 初めて保存するような形の場合、SaveAsへ。
            if (projectDataHandler.IsNew)
            {
                return SaveAsMain();
            }

            return SaveProject();
        }

        private bool SaveAsMain()
        {
            var returnValue = false;

            // returnValue is set inside the callback and stays false unless the OK branch's save
            // succeeds.
            dialogService.ShowDialog("ProjectCreationDialog", new DialogParameters(), result =>
            {
                switch (result.Result)
                {
                    case ButtonResult.OK:
                        // On OK, the dialog's parameters must carry a
                        // ProjectCreationDialogResultData for GetData to read.
                        var data = result.Parameters.GetData<Parameters.ProjectCreationDialogResultData>();

                        returnValue = SaveProject(data.ProjectName, data.Location);
                        break;
                    case ButtonResult.None:
                    case ButtonResult.Cancel:
                        // do nothing
                        break;
                    default:
                        // Any other button result, such as Abort or Yes, throws.
                        throw new NotImplementedException();
                }
            }, "ModalWindow");

            return returnValue;
        }

        private bool CloseMain()
        {
            // The returned bool tells the caller whether the project was actually closed.
            if (ContinueWithHandlingUnsaved())
            {
                projectDataHandler.Close();
                return true;
            }

            return false;
        }
        #endregion File Operation

        #region Common

        /// <summary>
        /// A null name and location are passed straight through to SaveProjectAsync.
        /// </summary>
        private bool SaveProject(string? projectName, string? location) => Invoke(cancellationToken => projectDataHandler.SaveProjectAsync(projectName, location, cancellationToken));

        private bool Invoke(Func<CancellationToken, Task<IProjectDataWritingResult>> saveFunction)
        {
            var result = IProjectDataWritingResult.Empty;
            // The busy dialog's button result is not checked. The captured result, Empty until the
            // save task assigns it, goes straight to HandleWritingResult.
            busyDialogService.Show(async cancellationToken =>
            {
                var result2 = await saveFunction(cancellationToken)
                .ConfigureAwait(false);

                result = result2;
            });

            return HandleWritingResult(result);
        }

        /// <summary>
        /// Outcomes are as follows: a cancelled result gives false with no message. An error shows
        /// a message and gives false. A warning shows a message and gives true. Only a result with
        /// neither falls through to Apply and gives true.
        /// </summary>
        private bool HandleWritingResult(IProjectDataWritingResult result)
        {
            if (result is not null)
            {
                if (!result.IsCanceled)
                {
                    if (result.HasError)
                    {
                        messageBoxService.Show(Resources.Message_ErrorOccurredWhileSaving + Environment.NewLine + string.Join(Environment.NewLine, GetErrorMessages(result)), MessageBoxButton.OK, MessageBoxImage.Error);

                        return false;
                    }
                    else if (result.HasWarning)
                    {
                        messageBoxService.Show(Resources.Message_WarningOccurredWhileSaving + Environment.NewLine + string.Join(Environment.NewLine, GetWarningMessages(result)), MessageBoxButton.OK, MessageBoxImage.Warning);

                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }

            result.Apply();
            return true;
        }
        #endregion Common
    }
}
