/*
 * Deletes ORiN3 objects held in containers and, when asked, also removes their records from the
 * parent project data. The set of root objects is rebuilt from the projects vault by resolving
 * each root-object id to its container, and only containers reporting Attached are deleted. Single
 * deletions pick the container lookup from the runtime kind of the id, and data removal picks the
 * parent's retainer interface the same way. Each object is deleted and awaited before its data is
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Provider.V1;

namespace ORiN3.Configurator.Model.ORiN3s.Containers
{
    internal class ORiN3ContainerDisposer : IORiN3ContainerDisposer
    {
        private readonly IProjectsVault projectsVault;
        private readonly IORiN3Containers _orin3Containers;

        public ORiN3ContainerDisposer(IProjectsVault projectsVault, IORiN3Containers orin3Containers)
        {
            this.projectsVault = projectsVault;
            _orin3Containers = orin3Containers;
        }

        /// <summary>
        /// This is recomputed lazily on every access, so CreatedAny and DeleteAllAsync always query
        /// the vault again and see the current root-object list.
        /// </summary>
        private IEnumerable<IORiN3Container<IRootObject>> RootObjects =>
            projectsVault.GetORiN3Objects().GetORiN3RootObjects().Select(it => _orin3Containers.GetORiN3RootObject(it.Id));

        public IORiN3Containers Containers => _orin3Containers;

        public bool CreatedAny => RootObjects.Any(it => it.Attached);

        public async Task DeleteAllAsync(CancellationToken token)
        {
            // Roots are deleted one at a time, each awaited before the next. An exception or
            // cancellation ends the loop and leaves later roots attached.
            foreach (var x in RootObjects.Where(it=>it.Attached))
            {
                await x.DeleteAsync(token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// ORiN3オブジェクトの削除のみ実行する
        /// </summary>
        /// <remarks>
        /// プロセスデータからの削除は別途実施する必要があるため，通常は利用しないこと
        /// </remarks>
        public async Task DeleteOnly<T>(IId<T> id, CancellationToken cancellationToken) where T : IData
        {
            await DeleteAsync(id, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// ORiN3オブジェクトとプロセスデータからの削除を実行する
        /// </summary>
        public async Task DeleteAndRemoveData<T, S>(IId<T> id, S? parent, CancellationToken cancellationToken) where T : IData
            where S : IORiN3ParentData
        {
            await DeleteCoreAsync<T, S>(id, parent, cancellationToken).ConfigureAwait(false);
        }

        private async Task DeleteCoreAsync<T, S>(IId<T> id, S? parent, CancellationToken cancellationToken) where T : IData
            where S : IORiN3ParentData
        {
            // The object is deleted before its data is removed. If DeleteAsync throws, RemoveData
            // never runs and the data entry stays. With a null parent, only the object is deleted,
            // as in DeleteOnly.
            await DeleteAsync(id, cancellationToken).ConfigureAwait(false);
            if (parent is not null)
            {
                RemoveData(id, parent);
            }
        }

        private async Task DeleteAsync<T>(IId<T> id, CancellationToken cancellationToken) where T : IData
        {
            IORiN3Container c;
            // The match uses the runtime type of id, not T, and the first matching case wins. For
            // example, an id implementing IId<IORiN3ModuleData> resolves through GetORiN3Module.
            // Any id of another kind throws NotImplementedException before anything is deleted.
            switch (id)
            {
                case IId<IORiN3RootObjectData> i:
                    c = _orin3Containers.GetORiN3RootObject(i);
                    break;
                case IId<IORiN3ControllerData> i:
                    c = _orin3Containers.GetORiN3Controller(i);
                    break;

                case IId<IORiN3ModuleData> i:
                    c = _orin3Containers.GetORiN3Module(i);
                    break;

                case IId<IORiN3EventData> i:
                    c = _orin3Containers.GetORiN3Event(i);
                    break;

                case IId<IORiN3FileData> i:
                    c = _orin3Containers.GetORiN3File(i);
                    break;

                case IId<IORiN3JobData> i:
                    c = _orin3Containers.GetORiN3Job(i);
                    break;

                case IId<IORiN3StreamData> i:
                    c = _orin3Containers.GetORiN3Stream(i);
                    break;

                case IId<IORiN3VariableData> i:
                    c = _orin3Containers.GetORiN3Variable(i);
                    break;

                default:
                    throw new NotImplementedException();
            }

            // Containers that are not attached are skipped, so deleting an object that was never
            // created, or was already deleted, does nothing.
            if (c.Attached)
            {
                await c.DeleteAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private static void RemoveData<T, S>(IId<T> id, S parent) where T : IData where S : IORiN3ParentData
        {
            // The parent must implement the retainer interface that matches the id's kind. For
            // example, a module id needs a parent that is IORiN3ModuleRetainer, otherwise the cast
            // throws InvalidCastException. By then the object has already been deleted.
            switch (id)
            {
                case IId<IORiN3RootObjectData> i:
                    ((IORiN3RootObjectRetainer)parent).RemoveORiN3RootObjectData(i);

                    break;

                case IId<IORiN3ControllerData> i:
                    ((IORiN3ControllerRetainer)parent).RemoveORiN3ControllerData(i);

                    break;

                case IId<IORiN3ModuleData> i:
                    ((IORiN3ModuleRetainer)parent).RemoveORiN3ModuleData(i);

                    break;

                case IId<IORiN3EventData> i:
                    ((IORiN3EventRetainer)parent).RemoveORiN3EventData(i);

                    break;

                case IId<IORiN3FileData> i:
                    ((IORiN3FileRetainer)parent).RemoveORiN3FileData(i);

                    break;

                case IId<IORiN3JobData> i:
                    ((IORiN3JobRetainer)parent).RemoveORiN3JobData(i);

                    break;

                case IId<IORiN3StreamData> i:
                    ((IORiN3StreamRetainer)parent).RemoveORiN3StreamData(i);

                    break;

                case IId<IORiN3VariableData> i:
                    ((IORiN3VariableRetainer)parent).RemoveORiN3VariableData(i);

                    break;

                default:
                    // This is reached only for id kinds outside the eight handled above. It throws
                    // after the live object has already been deleted in DeleteAsync.
                    throw new NotImplementedException();
            }
        }
    }
}
