/*
 * Attaches the project's ORiN3 object tree to live remote objects and detaches it again. Each
 * remote call except the remote-engine lookup runs inside a busy dialog, and failures appear in
 * message boxes. A root object is attached first, by choosing a provider process endpoint when
 * port auto-allocation is on. Each child is then matched against its parent's children cache by
 * name, type name and JSON option, and a selection dialog appears when several remote objects
 * match. Recursive walks go down through roots, controllers and modules and pass an
 * AttachCoreResult back up: Cancel skips one item with its subtree, and CancelAll stops the whole
 * walk. A runtime-host change message detaches every root object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;

using Galvolix.CommonUtilities.Windows.Wpf.Windows;

using CommunityToolkit.Mvvm.Messaging;

using Prism.Services.Dialogs;

using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Attaching;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.RemoteEngineEx.V1;
using ORiN3.Configurator.ViewModel.Attach.Properties;

namespace ORiN3.Configurator.ViewModel.Attach
{
    /// <summary>
    /// Besides the injected services it keeps only the timeout. Every match lookup reads the
    /// attacher's children cache, so that cache must be refreshed for a parent before its children
    /// are matched.
    /// </summary>
    internal class AttachmentService
        : IAttachmentService
        , IRecipient<RuntimeHostChangedMessage>
    {
        /// <summary>
        /// All services are stored as given. The only value computed here is the timeout, and
        /// messenger registration happens here, so Receive can fire as soon as the constructor
        /// returns.
        /// </summary>
        public AttachmentService(
            IProjectsVault projectsVault,
            IORiN3Attacher orin3Attacher,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            IRemoteEngineGetter remoteEngineGetter,
            IMessenger messenger,
            IDialogService dialogService,
            IConfiguration configuration,
            IAppOptionVault appOption)
        {
            this._projectsVault = projectsVault;
            this._orin3Attacher = orin3Attacher;
            this._busyDialogService = busyDialogService;
            this._messageBoxService = messageBoxService;
            this._remoteEngineGetter = remoteEngineGetter;
            this._messenger = messenger;
            this._dialogService = dialogService;
            // The field initializer has already set 30000 when this runs, so the fallback after ??
            // keeps that default. If the key is absent, the timeout stays 30000 ms. If the key
            // holds 5000, the timeout becomes 5000 ms.
            this._timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? this._timeoutMilliseconds;
            // After this registration, every RuntimeHostChangedMessage sent on this messenger
            // reaches Receive, which detaches all root objects.
            this._messenger.Register<RuntimeHostChangedMessage>(this);
            this._appOption = appOption;
        }

        /// <summary>
        /// Starts the whole-project walk. AttachCore is async void, so this returns at the walk's
        /// first incomplete await, and the caller cannot wait for completion or catch its
        /// exceptions.
        /// </summary>
        public void Attach()
        {
            this.AttachCore();
        }

        /// <summary>
        /// Attaches one root object, with its children too when recursive is true. It is async
        /// void, so callers get no completion signal. It passes showCancelAllButton as false
        /// because only this one root is involved.
        /// </summary>
        public async void Attach(
            IORiN3Data orin3Data,
            IORiN3RootObjectData rootObjectData,
            bool recursive)
        {
            // A new timeout source is made for each call and disposed once the await finishes.
            // Inside AttachCoreAsync its token reaches only the remote engine lookup, because the
            // busy dialogs hand their own tokens to their lambdas.
            using (var cts = new CancellationTokenSource(this._timeoutMilliseconds))
            {
                await this.AttachCoreAsync(orin3Data, rootObjectData, recursive, false, cts.Token).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Entry point for attaching one controller. The parent's children cache is refreshed first
        /// so that the match in AttachCore sees the remote objects as they are now.
        /// </summary>
        public void Attach(
            IORiN3ControllerRetainer parentData,
            IORiN3ControllerData controllerData,
            bool recursive)
        {
            // The refresh runs in a busy dialog. The dialog's token is the one that reaches the
            // attacher.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            // A failed refresh is reported as a no-target warning naming the controller.
            if (result1.Result == ButtonResult.Abort)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, controllerData.Name));
            }

            // Matching then runs against the cache as it stands. The AttachCoreResult is not used,
            // because this call is the top of its own walk.
            this.AttachCore(parentData, controllerData, recursive);
        }

        /// <summary>
        /// Finds the remote controller that matches controllerData among the parent's cached
        /// children. It attaches to that controller and then, if recursive, walks controllerData's
        /// children. Zero matches go to NoAttachTargetAction, one match is attached at once, and
        /// more than one lets the user pick.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3ControllerRetainer parentData,
            IORiN3ControllerData controllerData,
            bool recursive)
        {
            // This reads only the cache and makes no remote call, so its content depends on the
            // last refresh for this parent.
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            // All three conditions must hold. Names are compared with ordinal, case-sensitive ==,
            // and the option strings are compared as parsed JSON, so two options that differ only
            // in whitespace still match.
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IController>()
                .Where(it =>
                {
                    return
                        it.Name == controllerData.Name
                        && IsTypeNameEqual(it.TypeName, controllerData.Type)
                        && IsOptionEqual(it.Option, controllerData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    return this.NoAttachTargetAction(controllerData, recursive);

                // With exactly one match there is nothing to ask. The attach and the refresh run
                // together through DoAttachAction, which turns any failure into CancelAll.
                case 1:
                    {
                        var result2 = this.DoAttachAction(async (token) =>
                        {
                            // The attach must finish before the refresh. The refresh then fills
                            // the cache that the recursion below reads through GetChildrenCache
                            // with this controller as parent.
                            await this._orin3Attacher.AttachAsync(targets.Single(), controllerData, token).ConfigureAwait(true);
                            await this._orin3Attacher.RefreshChildrenCacheAsync(controllerData, token).ConfigureAwait(true);
                        });

                        // DoAttachAction returns only OK or CancelAll. On OK control falls through
                        // to the recursion.
                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Several remote controllers share this name, type and option, so each one
                        // is listed by its Id and creation time. The Id goes into the EndPoint
                        // slot of AttachTargetData, and the Cancel All button is shown.
                        var dialogResult = dialogService.ShowAttachDialog(controllerData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        // Cancel skips this controller and its whole subtree, and the caller's
                        // loop moves on to the next sibling.
                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The chosen entry's EndPoint holds the Id string that was put there
                        // above, so exactly one cached controller has that Id. For example, if
                        // three matches with Ids A, B and C are listed and the user picks B, the
                        // controller whose Id is B is the target.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        // An error here is reported and stops the walk, as in the single-match
                        // case, which goes through DoAttachAction.
                        var result2 = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, controllerData, token).ConfigureAwait(true);
                            await this._orin3Attacher.RefreshChildrenCacheAsync(controllerData, token).ConfigureAwait(true);
                        }, true);

                        // On Abort the exception is read from the dialog parameters under the key
                        // typeof(Exception).ToString(), which is "System.Exception".
                        if (result2.Result == ButtonResult.Abort)
                        {
                            var ex = result2.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                            this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                            return AttachCoreResult.CancelAll;
                        }
                    }
                    break;
            }

            // Children are walked only after this controller has been attached and its cache
            // refreshed. The order is controllers, modules, events, files, jobs, streams, then
            // variables, and within each kind the children keep the order GetChildren returns.
            if (recursive)
            {
                // GetChildren is read once. Each OfType result is copied with ToArray before the
                // loop runs.
                var controllerChildren = controllerData.GetChildren();
                foreach (var data in controllerChildren.OfType<IORiN3ControllerData>().ToArray())
                {
                    // The current controller becomes the retainer parent, so the child is matched
                    // against this controller's freshly refreshed cache.
                    var result = this.AttachCore(controllerData, data, recursive);
                    // Only CancelAll ends the walk. A child's Cancel just skips that child, and
                    // the loop goes on to the next one.
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in controllerChildren.OfType<IORiN3ModuleData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in controllerChildren.OfType<IORiN3EventData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in controllerChildren.OfType<IORiN3FileData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in controllerChildren.OfType<IORiN3JobData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in controllerChildren.OfType<IORiN3StreamData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                // Variables are the last kind visited. If every child returns OK or Cancel, the
                // method ends with OK.
                foreach (var data in controllerChildren.OfType<IORiN3VariableData>().ToArray())
                {
                    var result = this.AttachCore(controllerData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
            }
            // OK is returned even when some descendants returned Cancel, so a parent reports
            // success whenever it was itself attached.
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching one module. It works the same way as the controller overload,
        /// but the parent is an IORiN3ModuleRetainer, so overload resolution sends module data
        /// here.
        /// </summary>
        public void Attach(
            IORiN3ModuleRetainer parentData,
            IORiN3ModuleData moduleData,
            bool recursive)
        {
            // This refreshes the parent's children cache so the module lookup below sees current
            // remote objects.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                // A failed refresh shows a no-target warning naming the module, and matching still
                // goes ahead against the cache as it stands.
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, moduleData.Name));
            }

            this.AttachCore(parentData, moduleData, recursive);
        }

        /// <summary>
        /// Finds the matching remote module and attaches it. When recursive, it then walks the
        /// module's children. A module's walk covers nested modules and the leaf kinds, but not
        /// controllers.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3ModuleRetainer parentData,
            IORiN3ModuleData moduleData,
            bool recursive)
        {
            // This reads only the cache. The cache was filled either by the public Attach or by
            // the parent's refresh earlier in a recursive walk.
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IModule>()
                .Where(it =>
                {
                    return
                        it.Name == moduleData.Name
                        && IsTypeNameEqual(it.TypeName, moduleData.Type)
                        && IsOptionEqual(it.Option, moduleData.Option);
                })
                .ToArray();

            // The count decides the branch. For example, a list of length 0 goes to
            // NoAttachTargetAction, which returns Cancel in a recursive walk and CancelAll for a
            // direct call.
            switch (targets.Length)
            {
                case 0:
                    return this.NoAttachTargetAction(moduleData, recursive);

                case 1:
                    {
                        var result2 = this.DoAttachAction(async (token) =>
                        {
                            // The attach comes first, and only then is this module's own cache
                            // refreshed. Nested children are matched against that refreshed cache.
                            await this._orin3Attacher.AttachAsync(targets.Single(), moduleData, token).ConfigureAwait(true);
                            await this._orin3Attacher.RefreshChildrenCacheAsync(moduleData, token).ConfigureAwait(true);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Each duplicate is listed by Id and creation time with the Cancel All
                        // button shown. The Id is carried in the EndPoint slot.
                        var dialogResult = dialogService.ShowAttachDialog(moduleData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The EndPoint of the chosen entry is compared with each candidate's Id
                        // string, and Single requires exactly one hit.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        var result2 = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, moduleData, token).ConfigureAwait(true);
                            await this._orin3Attacher.RefreshChildrenCacheAsync(moduleData, token).ConfigureAwait(true);
                        }, true);

                        // A failed attach or refresh shows an error and stops the whole walk, so
                        // neither siblings nor children are tried.
                        if (result2.Result == ButtonResult.Abort)
                        {
                            var ex = result2.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                            this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                            return AttachCoreResult.CancelAll;
                        }
                    }
                    break;
            }

            // Module children are walked in this order: modules, events, files, jobs, streams,
            // variables.
            if (recursive)
            {
                var moduleChildren = moduleData.GetChildren();
                // Nested modules recurse with this module as the parent, so the tree is walked
                // depth-first with no fixed depth limit.
                foreach (var data in moduleChildren.OfType<IORiN3ModuleData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    // CancelAll from any depth is passed straight up and ends every enclosing
                    // loop.
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3EventData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3FileData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3JobData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3StreamData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3VariableData>().ToArray())
                {
                    var result = this.AttachCore(moduleData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
            }
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching a single event. It takes no recursive flag and passes false,
        /// so an event with no match ends in a warning.
        /// </summary>
        public void Attach(
            IORiN3EventRetainer parentData,
            IORiN3EventData eventData)
        {
            // This refreshes the parent's cache before matching so that newly created remote
            // events can be found.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                // A refresh failure is reported as no target for this event, and the lookup below
                // still runs.
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, eventData.Name));
            }

            this.AttachCore(parentData, eventData, false);
        }

        /// <summary>
        /// Matches and attaches one event. Here recursive only decides what happens when nothing
        /// matches, because events have no children to walk.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3EventRetainer parentData,
            IORiN3EventData eventData,
            bool recursive)
        {
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IEvent>()
                .Where(it =>
                {
                    return
                        it.Name == eventData.Name
                        && IsTypeNameEqual(it.TypeName, eventData.Type)
                        && IsOptionEqual(it.Option, eventData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    // In a recursive walk a missing event is skipped silently. In a direct call
                    // the user gets a warning.
                    return this.NoAttachTargetAction(eventData, recursive);

                case 1:
                    {
                        // Only the attach runs, with no cache refresh afterwards, because no
                        // lookup ever uses an event as a parent.
                        var result2 = this.DoAttachAction((token) =>
                        {
                            return this._orin3Attacher.AttachAsync(targets.Single(), eventData, token);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Several remote events with the same name, type and option are listed by
                        // Id and creation time for the user to choose from.
                        var dialogResult = dialogService.ShowAttachDialog(eventData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The Id carried in the chosen entry's EndPoint slot picks exactly one
                        // event.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        var result2 = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, eventData, token).ConfigureAwait(true);
                        }, true);

                        // A failed attach shows an error and returns CancelAll, which stops any
                        // walk this call is part of.
                        if (result2.Result == ButtonResult.Abort)
                        {
                            var ex = result2.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                            this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                            return AttachCoreResult.CancelAll;
                        }
                    }
                    break;
            }
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching a single file. Recursive is passed as false, so a missing
        /// match shows a warning.
        /// </summary>
        public void Attach(
            IORiN3FileRetainer parentData,
            IORiN3FileData fileData)
        {
            // The parent's children cache is refreshed before the file lookup.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, fileData.Name));
            }

            // The lookup runs after the refresh attempt whatever the refresh reported.
            this.AttachCore(parentData, fileData, false);
        }

        /// <summary>
        /// Matches and attaches one file. Files have no children, so recursive only affects the
        /// case where nothing matches.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3FileRetainer parentData,
            IORiN3FileData fileData,
            bool recursive)
        {
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IFile>()
                .Where(it =>
                {
                    return
                        it.Name == fileData.Name
                        && IsTypeNameEqual(it.TypeName, fileData.Type)
                        && IsOptionEqual(it.Option, fileData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    // With no match this returns Cancel in a recursive walk, so the walk goes on
                    // with the next sibling.
                    return this.NoAttachTargetAction(fileData, recursive);

                case 1:
                    {
                        // A single match is attached through DoAttachAction, which shows an error
                        // and returns CancelAll on failure.
                        var result2 = this.DoAttachAction((token) =>
                        {
                            return this._orin3Attacher.AttachAsync(targets.Single(), fileData, token);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Several matches bring up the selection dialog, where each file is listed
                        // by Id and creation time.
                        var dialogResult = dialogService.ShowAttachDialog(fileData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The selection is mapped back through the Id string held in the entry's
                        // EndPoint.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        _ = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, fileData, token).ConfigureAwait(true);
                        }, true);
                    }
                    break;
            }

            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching a single job. It refreshes the parent's cache and then matches
        /// with recursive as false.
        /// </summary>
        public void Attach(
            IORiN3JobRetainer parentData,
            IORiN3JobData jobData)
        {
            // The refresh comes first so the job lookup reads the current remote children.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, jobData.Name));
            }

            this.AttachCore(parentData, jobData, false);
        }

        /// <summary>
        /// Matches and attaches one job. Jobs have no children, so this method never recurses.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3JobRetainer parentData,
            IORiN3JobData jobData,
            bool recursive)
        {
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IJob>()
                .Where(it =>
                {
                    return
                        it.Name == jobData.Name
                        && IsTypeNameEqual(it.TypeName, jobData.Type)
                        && IsOptionEqual(it.Option, jobData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    // With no match a direct call shows a warning and returns CancelAll. Inside a
                    // walk it returns Cancel.
                    return this.NoAttachTargetAction(jobData, recursive);

                case 1:
                    {
                        // A single match attaches with no refresh afterwards.
                        var result2 = this.DoAttachAction(token =>
                        {
                            return this._orin3Attacher.AttachAsync(targets.Single(), jobData, token);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Duplicate jobs are offered for selection by Id and creation time, with
                        // Cancel All available.
                        var dialogResult = dialogService.ShowAttachDialog(jobData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The entry the user picked is mapped back to its job through the Id
                        // string.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        _ = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, jobData, token).ConfigureAwait(true);
                        }, true);
                    }
                    break;
            }
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching a single stream. It first refreshes the parent's cache, then
        /// matches with recursive as false.
        /// </summary>
        public void Attach(
            IORiN3StreamRetainer parentData,
            IORiN3StreamData streamData)
        {
            // The refresh runs inside a busy dialog that the user can watch.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, streamData.Name));
            }

            this.AttachCore(parentData, streamData, false);
        }

        /// <summary>
        /// Matches and attaches one stream. Streams have no children, so the flag matters only when
        /// nothing matches.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3StreamRetainer parentData,
            IORiN3StreamData streamData,
            bool recursive)
        {
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IStream>()
                .Where(it =>
                {
                    return
                        it.Name == streamData.Name
                        && IsTypeNameEqual(it.TypeName, streamData.Type)
                        && IsOptionEqual(it.Option, streamData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    // With no match a direct call shows a warning, while a walk skips the stream
                    // and carries on.
                    return this.NoAttachTargetAction(streamData, recursive);

                case 1:
                    {
                        // A single match attaches through DoAttachAction, and a failure there
                        // becomes CancelAll.
                        var result2 = this.DoAttachAction(token =>
                        {
                            return this._orin3Attacher.AttachAsync(targets.Single(), streamData, token);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // The user picks among duplicate streams by Id and creation time.
                        var dialogResult = dialogService.ShowAttachDialog(streamData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The chosen Id must match exactly one cached stream.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        _ = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, streamData, token).ConfigureAwait(true);
                        }, true);
                    }
                    break;
            }
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Entry point for attaching a single variable. It refreshes the parent's cache, then
        /// matches with recursive as false.
        /// </summary>
        public void Attach(
            IORiN3VariableRetainer parentData,
            IORiN3VariableData variableData)
        {
            // The refresh makes newly created remote variables visible to the lookup below.
            var result1 = this._busyDialogService.Show(async (token) =>
            {
                await this._orin3Attacher.RefreshChildrenCacheAsync(parentData, token).ConfigureAwait(true);
            });

            if (result1.Result == ButtonResult.Abort)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, variableData.Name));
            }

            this.AttachCore(parentData, variableData, false);
        }

        /// <summary>
        /// Matches and attaches one variable. Variables are the last kind every walk visits, and
        /// they have no children.
        /// </summary>
        private AttachCoreResult AttachCore(
            IORiN3VariableRetainer parentData,
            IORiN3VariableData variableData,
            bool recursive)
        {
            var orin3ObjectChildren = this._orin3Attacher.GetChildrenCache(parentData);
            var targets = orin3ObjectChildren
                .OfType<Design.ORiN3.Provider.V1.IVariable>()
                .Where(it =>
                {
                    return
                        it.Name == variableData.Name
                        && IsTypeNameEqual(it.TypeName, variableData.Type)
                        && IsOptionEqual(it.Option, variableData.Option);
                })
                .ToArray();

            switch (targets.Length)
            {
                case 0:
                    // With no match a direct call shows a warning, while a walk skips the variable
                    // silently.
                    return this.NoAttachTargetAction(variableData, recursive);

                case 1:
                    {
                        // A single match attaches through DoAttachAction.
                        var result2 = this.DoAttachAction(token =>
                        {
                            return this._orin3Attacher.AttachAsync(targets.Single(), variableData, token);
                        });

                        if (result2 == AttachCoreResult.CancelAll)
                        {
                            return result2;
                        }
                    }
                    break;

                default:
                    {
                        // 1件より多く取得したらユーザに選択させて、接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Duplicate variables are listed by Id and creation time for the user to
                        // choose from.
                        var dialogResult = dialogService.ShowAttachDialog(variableData.Name, true, targets
                            .Select(x => new AttachTargetData(x.Id.ToString(), x.CreatedDateTime.ToString()))
                            .ToArray());

                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }

                        // The chosen Id must identify exactly one cached variable.
                        var target = targets.Single(x => x.Id.ToString() == dialogResult.AttachTarget.EndPoint);

                        _ = this._busyDialogService.Show(async (token) =>
                        {
                            await this._orin3Attacher.AttachAsync(target, variableData, token).ConfigureAwait(true);
                        }, true);
                    }
                    break;
            }
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Detaches every root object in the project inside one busy dialog.
        /// </summary>
        public void Detach()
        {
            this.DetachCore();
        }

        /// <summary>
        /// Detaches one root object. A failure is shown as an error and is not passed on to the
        /// caller.
        /// </summary>
        public void Detach(
            IORiN3RootObjectData rootObjectData)
        {
            var result = this._busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(rootObjectData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                // The exception is stored in the dialog parameters under the key
                // "System.Exception", which comes from typeof(Exception).ToString().
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one controller. The busy dialog's Abort result is the only sign that the detach
        /// failed.
        /// </summary>
        public void Detach(
            IORiN3ControllerData controllerData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(controllerData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one module and reports a failure in the same way as the root overload.
        /// </summary>
        public void Detach(
             IORiN3ModuleData moduleData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(moduleData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one event. A failure shows the detach error with the exception taken from the
        /// dialog.
        /// </summary>
        public void Detach(
            IORiN3EventData eventData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(eventData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one file. The attacher is called with the busy dialog's token.
        /// </summary>
        public void Detach(
            IORiN3FileData fileData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(fileData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one job. On Abort the stored exception is shown.
        /// </summary>
        public void Detach(
            IORiN3JobData jobData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(jobData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one stream. On Abort the stored exception is shown.
        /// </summary>
        public void Detach(
            IORiN3StreamData streamData)
        {
            var result = _busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(streamData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Detaches one variable. It follows the same Abort-and-report pattern as the other detach
        /// overloads.
        /// </summary>
        public void Detach(
            IORiN3VariableData variableData)
        {
            var result = this._busyDialogService.Show((token) =>
            {
                return this._orin3Attacher.DetachAsync(variableData, token);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// Walks every root object of every ORiN3 entry in the project, attaching each one
        /// recursively. A CancelAll from any root ends the whole project walk. A Cancel only skips
        /// that root.
        /// </summary>
        private async void AttachCore()
        {
            foreach (var orin3Data in this._projectsVault.GetORiN3Objects().GetORiN3s())
            {
                foreach (var rootObjectData in orin3Data.GetORiN3RootObjects())
                {
                    // Each root gets its own timeout source, so the timeout for its engine lookup
                    // starts from zero instead of being shared across roots.
                    using (var cts = new CancellationTokenSource(this._timeoutMilliseconds))
                    {
                        // The Cancel All button is shown here because more roots may follow, which
                        // gives the user a way to stop the rest of the walk.
                        var result = await this.AttachCoreAsync(orin3Data, rootObjectData, true, true, cts.Token).ConfigureAwait(true);
                        if (result == AttachCoreResult.CancelAll)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a root object, then its subtree when recursive is true. With port
        /// auto-allocation on, the endpoint is chosen from running provider processes. Otherwise
        /// the attacher is given only the root data. The cache is refreshed for the root in both
        /// cases, because child matching reads that cache.
        /// </summary>
        private async Task<AttachCoreResult> AttachCoreAsync(
            IORiN3Data orin3Data,
            IORiN3RootObjectData rootObjectData,
            bool recursive,
            bool showCancelAllButton,
            CancellationToken token)
        {
            // With auto-allocation on, the port is not known ahead of time, so the running
            // processes must be listed to find one.
            if (rootObjectData.PortAutoAllocationEnabled)
            {
                // This list is filled by the busy-dialog lambda and read after Show returns.
                var procList = new List<IProviderProcessInformation>();
                try
                {
                    // The outer token bounds only this lookup. The listing inside uses the busy
                    // dialog's own token parameter, which hides the outer one.
                    using (var remoteEngine = await this._remoteEngineGetter.GetAsync(token).ConfigureAwait(true))
                    {
                        // The dialog's result is discarded here, so the outcome is judged only by
                        // what procList holds afterwards. An empty list leads to the no-target
                        // warning below.
                        _ = this._busyDialogService.Show(async (token) =>
                        {
                            await foreach (var proc in remoteEngine.ListProviderProcessAsync(string.Empty, token).ConfigureAwait(true))
                            {
                                procList.Add(proc);
                            }

                        });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the engine lookup or the listing is shown as an attach
                    // failure and stops the walk.
                    this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                    return AttachCoreResult.CancelAll;
                }

                // A process qualifies only when its ProviderId text matches the root's and its
                // Version is equal under ==.
                var foundProcList = procList
                    .Where(proc => proc.ProviderId.ToString() == rootObjectData.ProviderId.ToString()
                    && proc.Version == rootObjectData.Version)
                    .ToArray();
                List<IAttachTargetData> targetList = new List<IAttachTargetData>();

                // Each qualifying process adds one entry for every actual endpoint. For example,
                // process A with two endpoints and process B with one endpoint give three entries,
                // and three entries bring up the dialog.
                foreach (var proc in foundProcList)
                {
                    foreach (var endPoint in proc.ActualEndPoints)
                    {
                        // The process creation time is parsed with the invariant culture and
                        // treated as UTC, so the parsed value is a UTC time.
                        var createdTime = DateTime.Parse(proc.CreatedTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
                        // The display follows the app option: UTC is shown unchanged, and
                        // otherwise the time is converted to local time. For example, on a machine
                        // at UTC+9, a time of 03:00 UTC is shown as 12:00.
                        var createdTimeString = (this._appOption.CurrentDateTimeKind == AppDateTimeKind.UTC ? createdTime : TimeZoneInfo.ConvertTimeFromUtc(createdTime, TimeZoneInfo.Local)).ToString(DisplayFormats.DateTimeFormat);

                        targetList.Add(new AttachTargetData(endPoint, createdTimeString));
                    }
                }

                string targetEndPoint;
                switch (targetList.Count)
                {
                    // Finding no endpoint returns CancelAll even during the whole-project walk, so
                    // the roots after this one are not attached.
                    case 0:
                        // ポート自動割当が有効で接続対象が見つかったかったのでアラートを表示して処理を中止する
                        this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, rootObjectData.Name));
                        return AttachCoreResult.CancelAll;

                    case 1:
                        // ポート自動割当が有効で接続対象が1つのみの場合はそれを対象とする
                        targetEndPoint = targetList.Single().EndPoint;
                        break;

                    default:
                        // ポート自動割当が有効で接続対象が複数見つかったので選択させ、そこに対して接続する
                        var dialogService = new AttachDialogService(this._dialogService);
                        // Unlike the child lookups, this dialog shows Cancel All only when the
                        // caller asks for it.
                        var dialogResult = dialogService.ShowAttachDialog(
                            rootObjectData.Name, showCancelAllButton, targetList.ToArray());
                        if (dialogResult.Result == ShowAttachDialogResultEnum.Cancel)
                        {
                            return AttachCoreResult.Cancel;
                        }
                        if (dialogResult.Result == ShowAttachDialogResultEnum.CancelAll)
                        {
                            return AttachCoreResult.CancelAll;
                        }
                        // Here EndPoint holds a real process endpoint, not an object Id.
                        targetEndPoint = dialogResult.AttachTarget.EndPoint;
                        break;
                }

                rootObjectData.Port = new UriBuilder(targetEndPoint).Port;
                // The attach and then the refresh run in one busy dialog. If either fails, the
                // dialog aborts.
                var result1 = this._busyDialogService.Show(async (token) =>
                {
                    await this._orin3Attacher.AttachAsync(rootObjectData, targetEndPoint, token).ConfigureAwait(true);
                    await this._orin3Attacher.RefreshChildrenCacheAsync(rootObjectData, token).ConfigureAwait(true);
                });

                if (result1.Result == ButtonResult.Abort)
                {
                    var ex = result1.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                    this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                    return AttachCoreResult.CancelAll;
                }
            }
            else
            {
                // Without auto-allocation no process listing happens, and the attacher connects
                // using only the root data.
                var result1 = this._busyDialogService.Show(async (token) =>
                {
                    await this._orin3Attacher.AttachAsync(rootObjectData, token).ConfigureAwait(true);
                    await this._orin3Attacher.RefreshChildrenCacheAsync(rootObjectData, token).ConfigureAwait(true);
                });

                if (result1.Result == ButtonResult.Abort)
                {
                    var ex = result1.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                    this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                    return AttachCoreResult.CancelAll;
                }
            }

            // Children are walked with the root as parent. All seven kinds are visited in the same
            // order as for controllers.
            if (recursive)
            {
                var moduleChildren = rootObjectData.GetChildren();
                foreach (var data in moduleChildren.OfType<IORiN3ControllerData>().ToArray())
                {
                    // Each child is matched against the root's cache, which was refreshed just
                    // above.
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    // CancelAll from any depth ends this root and, through the caller, the project
                    // walk. Cancel only skips that child.
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3ModuleData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3EventData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3FileData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3JobData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3StreamData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
                foreach (var data in moduleChildren.OfType<IORiN3VariableData>().ToArray())
                {
                    var result = this.AttachCore(rootObjectData, data, recursive);
                    if (result == AttachCoreResult.CancelAll)
                    {
                        return result;
                    }
                }
            }

            // OK means the root itself was attached, even if some descendants were skipped.
            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Detaches all roots inside one busy dialog and shows one error if any detach fails.
        /// </summary>
        private void DetachCore()
        {
            var result = this._busyDialogService.Show(async (token) =>
            {
                foreach (var orin3Data in this._projectsVault.GetORiN3Objects().GetORiN3s())
                {
                    foreach (var rootObjectData in orin3Data.GetORiN3RootObjects())
                    {
                        // With ConfigureAwait(false), later iterations may run off the UI thread.
                        // An exception from any root leaves the lambda, so the roots after it are
                        // not detached in that run.
                        await this._orin3Attacher.DetachAsync(rootObjectData, token).ConfigureAwait(false);
                    }
                }
            });

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToDetach, ex);
            }
        }

        /// <summary>
        /// RuntimeHost連携モードが変更になったので、ORiN3オブジェクトのアクセサをnullに設定する
        /// </summary>
        public void Receive(RuntimeHostChangedMessage message)
        {
            // This calls the parameterless Detach, so a runtime-host change detaches every root
            // object in the project.
            this.Detach();
        }

        /// <summary>
        /// Decides what an unmatched object means. In a direct call (recursive false) it warns and
        /// returns CancelAll. During a walk it returns Cancel, so the walk skips that object's
        /// subtree and goes on with the siblings.
        /// </summary>
        private AttachCoreResult NoAttachTargetAction(IDisplayData data, bool recursive)
        {
            if (!recursive)
            {
                this._messageBoxService.ShowWarning(string.Format(Properties.Resources.Message_NoAttachTarget, data.Name));
                return AttachCoreResult.CancelAll;
            }
            return AttachCoreResult.Cancel;
        }

        /// <summary>
        /// Runs an attach action in a busy dialog and maps the outcome to a walk result: Abort
        /// shows an error and returns CancelAll, and anything else returns OK. Cancel is never
        /// returned.
        /// </summary>
        private AttachCoreResult DoAttachAction(Func<CancellationToken, Task> attachAction)
        {
            var result = this._busyDialogService.Show(async (token) =>
            {
                await attachAction(token).ConfigureAwait(true);
            }, true);

            if (result.Result == ButtonResult.Abort)
            {
                var ex = result.Parameters.GetData<Exception>();
                this._messageBoxService.ShowError(Properties.Resources.Message_FailedToAttach, ex);
                return AttachCoreResult.CancelAll;
            }

            return AttachCoreResult.OK;
        }

        /// <summary>
        /// Plain ordinal, case-sensitive comparison. Two null type names count as equal.
        /// </summary>
        internal static bool IsTypeNameEqual(string typeName1, string typeName2)
        {
            return typeName1 == typeName2;
        }

        /// <summary>
        /// Compares two option strings as JSON objects with the same set of top-level keys. Key
        /// order at the top level does not matter. For example, {"a":1,"b":2} and {"b":2,"a":1} are
        /// equal.
        /// </summary>
        internal static bool IsOptionEqual(string option1, string option2)
        {
            var options = new JsonSerializerOptions { AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip };
            var dic1 = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(option1, options);
            var dic2 = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(option2, options);
            // Comparing counts first makes one pass over dic1 enough: equal counts plus every key
            // of dic1 found in dic2 means the key sets are the same.
            if (dic1.Count != dic2.Count)
            {
                return false;
            }

            foreach (var item in dic1)
            {
                if (dic2.TryGetValue(item.Key, out var value))
                {
                    // Both the value kind and the text must be equal. For example, 1 and "1"
                    // differ because Number is not String. Nested objects and arrays are compared
                    // by their raw text, so key order and spacing inside them do matter.
                    if (item.Value.ValueKind != value.ValueKind ||
                        item.Value.ToString() != value.ToString())
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The result every AttachCore passes upward, which decides whether a walk goes on.
        /// </summary>
        private enum AttachCoreResult
        {
            /// <summary>
            /// The object was attached. The walk goes on into its children, if any.
            /// </summary>
            OK,
            /// <summary>
            /// This object and its subtree are skipped, and the siblings are still tried.
            /// </summary>
            Cancel,
            /// <summary>
            /// The whole walk stops, and for the project walk so do the remaining roots.
            /// </summary>
            CancelAll,
        }

        /// <summary>
        /// A dialog entry. Root selection puts a process endpoint in EndPoint, while child
        /// selection puts the object Id there.
        /// </summary>
        private record AttachTargetData(string EndPoint, string CreatedTime) : IAttachTargetData;

        private readonly IProjectsVault _projectsVault;

        /// <summary>
        /// The attacher that performs every attach, detach and cache refresh, and holds the
        /// children caches that matching reads.
        /// </summary>
        private readonly IORiN3Attacher _orin3Attacher;

        /// <summary>
        /// Runs each remote action in a dialog. Its result reports Abort on failure, with the
        /// exception stored in its parameters.
        /// </summary>
        private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;

        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;

        /// <summary>
        /// Supplies the remote engine used only to list provider processes when port
        /// auto-allocation is on.
        /// </summary>
        private readonly IRemoteEngineGetter _remoteEngineGetter;

        private readonly IMessenger _messenger;

        /// <summary>
        /// Passed to each new AttachDialogService that is created when a lookup finds more than one
        /// candidate.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Its CurrentDateTimeKind decides whether process creation times are shown in UTC or in
        /// local time.
        /// </summary>
        private readonly IAppOptionVault _appOption;

        /// <summary>
        /// Default of 30000 ms (30 s), replaced by the configured value when one is present.
        /// </summary>
        private readonly int _timeoutMilliseconds = 30000;
    }
}
