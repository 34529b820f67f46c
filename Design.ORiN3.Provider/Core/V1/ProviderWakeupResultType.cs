namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// Whether a provider started; any value other than <see cref="Ok"/> is a failure whose detail is in the
    /// message of <see cref="IProviderInformation"/>.
    /// </summary>
    public enum ProviderWakeupResultType
    {
        Ok = 0,
    }
}
