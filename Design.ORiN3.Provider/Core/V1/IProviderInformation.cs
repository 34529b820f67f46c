namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// What a started provider answers over its pipe: whether it woke up, and the endpoints it actually listens on.
    /// </summary>
    public interface IProviderInformation
    {
        ProviderWakeupResultType WakeupResult { get; }

        string? Message { get; }

        IProviderEndPoint[] EndPoints { get; }

        int MaintenancePort { get; }

        byte[] Reserved { get; }
    }
}
