using Design.ORiN3.Provider.Core.V1;

namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// The endpoints a started provider reported.
    /// </summary>
    public interface IProviderInformationCore
    {
        IProviderEndPoint[] EndPoints { get; }

        byte[] Reserved { get; }
    }
}
