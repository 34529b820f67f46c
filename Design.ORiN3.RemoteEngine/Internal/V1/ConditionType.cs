namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// How a condition compares its source's value with its own value. It travels as its name,
    /// which the engine parses into its own condition type (Galvolix.Auth.Data.AuthConditionType),
    /// so this enum has the same names, and the name of a value (ToString) is always one of the
    /// first names below.
    /// </summary>
    public enum ConditionType
    {
        IPAddress,
        String,
        Regex,
        StartsWith,
        DateTime,
        Duration,

        // The same types under the other names the engine and the callers use.
        Addr = IPAddress,
        IpAddressRange = IPAddress,
        Equals = String,
        RegEx = Regex,
        RegularExpression = Regex,
        ModeId = StartsWith,
        ProviderId = String,
        ControllerId = Regex,
    }
}
