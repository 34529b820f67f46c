using System;
using System.Collections.Generic;
using Design.ORiN3.Provider.V1.Base;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// An event: what the provider raises is published to the subscribed handlers.
    /// </summary>
    public interface IEvent : IChild
    {
        /// <summary>Calls every subscribed handler with the event's arguments.</summary>
        void Publish(IDictionary<string, object> argument);

        /// <summary>Adds a handler and returns the key that removes it.</summary>
        int Subscribe(Action<IDictionary<string, object>> handler);

        /// <summary>Removes the handler added under the key.</summary>
        void Unsubscribe(int subscriptionKey);
    }
}
