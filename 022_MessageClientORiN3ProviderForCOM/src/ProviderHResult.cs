/*
 * Custom failure HRESULTs for the provider, all in the FACILITY_ITF range with the failure bit
 * set.
 */
namespace Message.Client.ORiN3.Provider.ForCOM
{
    /// <summary>
    /// The enum is backed by uint because each value is larger than int.MaxValue, for example
    /// 0x80040200.
    /// </summary>
    internal enum ProviderHResult : uint
    {
        Unknown = 0x80040200,
        ProviderNotInitialized = 0x80040201,
        FailedToCreateGrapChannel = 0x80040202,
        InvalidArgument = 0x80040203
    }
}
