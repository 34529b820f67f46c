using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;

namespace Message.Client.ORiN3.Provider
{
    // The purpose of this class is that ORiN3 Controller collects Event information, and when data is received from the Server, Event Publish is executed, and user implementation is called back.
    internal class EventRegistry : IEventRegistry
    {
        /// <summary>
        /// Several event objects can share one id, so each id maps to a list; the list itself is
        /// not thread-safe and is only touched under the lock on _events.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, List<IEvent>> _events = new ConcurrentDictionary<Guid, List<IEvent>>();

        // Call Publish of the Event corresponding to id.
        internal void Publish(Guid id, IDictionary<string, object> args)
        {
            // The lock covers the callbacks too, so a handler that blocks stalls every register,
            // unregister and publish in this registry.
            lock (_events)
            {
                if (!_events.TryGetValue(id, out var events))
                {
                    // An id with no registered event is ignored rather than treated as an error.
                    return;
                }
                events.ForEach(it => it.Publish(args));
            }
        }

        public void Registor(IEvent evt)
        {
            lock (_events)
            {
                // A second registration with the same id is appended, so Publish reaches every
                // event object sharing that id.
                if (_events.ContainsKey(evt.Id))
                {
                    _events[evt.Id].Add(evt);
                    return;
                }
                _events[evt.Id] = new List<IEvent> { evt };
            }
        }

        public void Unregistor(IEvent evt)
        {
            lock (_events)
            {
                // Unregistering something never registered is an error here, unlike Publish, which
                // ignores unknown ids.
                if (!_events.ContainsKey(evt.Id))
                {
                    throw new ArgumentException("The specified event is not registered.");
                }
                var events = _events[evt.Id];
                if (!events.Contains(evt))
                {
                    throw new ArgumentException("The specified event is not registered.");
                }
                events.Remove(evt);
                // The key is dropped once its list is empty, so an id leaves the map when its last
                // event is removed.
                if (!events.Any())
                {
                    _ = _events.Remove(evt.Id, out _);
                }
            }
        }
    }
}
