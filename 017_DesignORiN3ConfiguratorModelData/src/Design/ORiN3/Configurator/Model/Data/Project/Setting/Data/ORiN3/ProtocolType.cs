namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// Protocol of an endpoint (remote engine, root object).
    /// </summary>
    public enum ProtocolType
    {
        Http,
        Https,
    }
}
