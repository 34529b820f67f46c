using Design.ORiN3.Provider.V1;

namespace Message.Client.ORiN3.Provider
{
    /// <summary>
    /// Where the events of one provider connection are registered, so that what the provider pushes reaches them.
    /// </summary>
    internal interface IEventRegistry
    {
        void Registor(IEvent evt);

        void Unregistor(IEvent evt);
    }
}
