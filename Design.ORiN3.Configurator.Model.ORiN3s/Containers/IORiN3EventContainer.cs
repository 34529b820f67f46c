using Design.ORiN3.Provider.V1;
using System;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// The container of an event, with one subscription at a time.
    /// </summary>
    public interface IORiN3EventContainer : IORiN3ContainerAttachable<IEvent>
    {
        void Subscribe(Action<IDictionary<string, object>> handler);

        void Unsubscribe();
    }
}
