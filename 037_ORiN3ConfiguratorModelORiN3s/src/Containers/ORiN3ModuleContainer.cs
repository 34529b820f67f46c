/*
 * Manages one module object in the provider tree, which sits under a root, a controller or another
 * module parent. Each public constructor turns its typed parent into delegates that read
 * parent.Object only when invoked, so they use whatever object the parent holds at that moment.
 * Creation asks the parent object to create a module from the stored name, type and option.
 * Attaching refreshes the parent's child cache and adopts the first cached module whose name and
 * option match the stored data. RefreshCacheAsync loads this module's own children into its cache,
 * where child containers look for their objects when attaching.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.ORiN3s.Containers
{
    internal class ORiN3ModuleContainer : ORiN3Container<IORiN3ModuleData, IModule>
    {
        readonly IORiN3Container _parent;
        /// <summary>
        /// Reads the parent's current object at call time, so the parent must be attached before
        /// CreateCoreAsync uses it.
        /// </summary>
        readonly Func<IChildCreator> _getChildCreator;
        readonly Func<IParent> _getParent;

        public ORiN3ModuleContainer(IMessenger messenger, IORiN3Containers orin3Containers, IORiN3Container<IRootObject> parent, IORiN3ModuleData data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
            : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
        {
        }

        public ORiN3ModuleContainer(IMessenger messenger, IORiN3Containers orin3Containers, IORiN3Container<IController> parent, IORiN3ModuleData data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
            : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
        {
        }

        public ORiN3ModuleContainer(IMessenger messenger, IORiN3Containers orin3Containers, IORiN3Container<IModule> parent, IORiN3ModuleData data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
            : this(messenger, orin3Containers, parent, () => parent.Object, () => parent.Object, data, objectValueSerializer, objectValueDeserializer)
        {
        }

        private ORiN3ModuleContainer(IMessenger messenger, IORiN3Containers orin3Containers, IORiN3Container parent, Func<IChildCreator> getChildCreator, Func<IParent> getParent, IORiN3ModuleData data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
            : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
        {
            _parent = parent;
            _getChildCreator = getChildCreator;
            _getParent = getParent;
        }

        /// <summary>
        /// True only when the parent is attached and this module is not, so creation is never
        /// offered twice or under a detached parent.
        /// </summary>
        public override bool CanCreate => _parent.Attached && !Attached;

        protected override async Task<IModule> CreateCoreAsync(CancellationToken token)
            => await _getChildCreator().CreateModuleAsync(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);

        protected override async Task DeleteCoreAsync(CancellationToken token)
            => await Object.DeleteAsync(token).ConfigureAwait(false);

        protected override async Task<IModule> AttachCoreAsync(CancellationToken token)
        {
            // Yields before the synchronous lookup so the method completes asynchronously.
            await Task.Yield();
            // First throws InvalidOperationException when no cached module matches; callers should
            // refresh the parent's cache first, as TryAttachAsync does.
            return _parent.ChildrenCache.OfType<IModule>().First(IsSameModule);
        }

        /// <summary>
        /// Detaching releases nothing on the provider side, so it completes at once.
        /// </summary>
        protected override Task DetachCoreAsync(CancellationToken c) => Task.CompletedTask;

        protected override async Task<IModule> TryAttachAsync(CancellationToken token)
        {
            if (Attached)
            {
                return Object;
            }
            // Refreshes the parent's cache so a module created since the last refresh can be
            // found.
            await _parent.RefreshCacheAsync(token).ConfigureAwait(false);
            return await AttachCoreAsync(token).ConfigureAwait(false);
        }

        protected override string GetTagData() => _data.Tag;

        public override async Task RefreshCacheAsync(CancellationToken token)
        {
            // Fetches the child ids, then requests every child concurrently; the results keep the
            // order of the ids. If any request fails, WhenAll throws before the assignment and the
            // previous cache stays in place.
            var children = await Task.WhenAll((await Object.GetChildIdsAsync(token).ConfigureAwait(false)).Select(it => Object.GetChildAsync(it, token))).ConfigureAwait(false);
            ChildrenCache = children;
        }

        /// <summary>
        /// Matches on name and option only, so a module of another type with the same name and
        /// option also counts as a match.
        /// </summary>
        private bool IsSameModule(IModule it) => it.Name == _data.Name && it.Option == _data.Option;
    }
}
