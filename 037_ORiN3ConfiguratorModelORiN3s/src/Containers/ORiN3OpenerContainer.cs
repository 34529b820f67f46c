/*
 * Base for containers whose provider object can be opened and closed. Each public open or close
 * call runs the subclass's core operation and then refreshes the status, so Opened reflects the
 * outcome. The string overloads deserialize the argument as an object dictionary before passing it
 * on. Subclasses provide the four core operations, with and without an argument dictionary.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace ORiN3.Configurator.Model.ORiN3s.Containers
{
    internal abstract class ORiN3OpenerContainer<T, S> : ORiN3Container<T, S>, IORiN3OpenerContainer<S>
        where T : IORiN3ObjectData
        where S : IResourceOpener, IORiN3Object
    {
        protected abstract Task OpenCoreAsync(CancellationToken token);

        protected abstract Task OpenCoreAsync(IDictionary<string, object> argument, CancellationToken token);

        protected abstract Task CloseCoreAsync(CancellationToken token);

        protected abstract Task CloseCoreAsync(IDictionary<string, object> argument, CancellationToken token);

        protected ORiN3OpenerContainer(IMessenger messenger, IORiN3Containers orin3Containers, IId<T> id, T data, IObjectValueSerializer objectValueSerializer, IObjectValueDeserializer objectValueDeserializer)
            : base(messenger, orin3Containers, id, data, objectValueSerializer, objectValueDeserializer)
        {
        }

        /// <summary>
        /// Requires attachment and the 2 bit of LastStatus; for example, LastStatus 3 gives true
        /// and 1 gives false.
        /// </summary>
        public bool Opened => Attached && (LastStatus & 2) != 0;

        public async Task OpenAsync(CancellationToken token)
        {
            await OpenCoreAsync(token).ConfigureAwait(false);
            // The status is refreshed only after the core call succeeds, so if it throws, the
            // status stays as it was.
            await UpdateStatusAsync(token).ConfigureAwait(false);
        }

        public async Task OpenAsync(string argument, CancellationToken token)
        {
            // If deserialization returns null or a value that is not a dictionary, an empty
            // dictionary is passed on, so the core method never receives null.
            var argument2 = _objectValueDeserializer.ToObject(ORiN3ValueType.ObjectDictionary, argument) as IDictionary<string, object> ?? new Dictionary<string, object>();
            await OpenCoreAsync(argument2, token).ConfigureAwait(false);
            await UpdateStatusAsync(token).ConfigureAwait(false);
        }

        public async Task CloseAsync(CancellationToken token)
        {
            await CloseCoreAsync(token).ConfigureAwait(false);
            await UpdateStatusAsync(token).ConfigureAwait(false);
        }

        public async Task CloseAsync(string argument, CancellationToken token)
        {
            // The same fallback to an empty dictionary applies when closing.
            var argument2 = _objectValueDeserializer.ToObject(ORiN3ValueType.ObjectDictionary, argument) as IDictionary<string, object> ?? new Dictionary<string, object>();
            await CloseCoreAsync(argument2, token).ConfigureAwait(false);
            await UpdateStatusAsync(token).ConfigureAwait(false);
        }
    }
}
