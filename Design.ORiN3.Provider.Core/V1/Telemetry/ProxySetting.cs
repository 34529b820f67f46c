namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// How a telemetry exporter reaches its endpoint: through the system proxy, through a
    /// specified proxy (its URI is given beside the setting), or directly.
    /// </summary>
    public enum ProxySetting
    {
        UseSystemProxy = 0,
        UseSpecifiedProxy = 1,
        UseNoProxy = 2,

        // The same three settings under the names the callers use.
        System = UseSystemProxy,
        InheritEngineSetting = UseSystemProxy,
        Custom = UseSpecifiedProxy,
        CustomSet = UseSpecifiedProxy,
        Manual = UseSpecifiedProxy,
        Use = UseSpecifiedProxy,
        Ttp = UseSpecifiedProxy,
        NoProxy = UseNoProxy,
        None = UseNoProxy,
        NotUse = UseNoProxy,
        Direct = UseNoProxy,
    }
}
