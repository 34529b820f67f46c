namespace Design.ORiN3.Configurator.Model.Data.Project.WordDB
{
    /// <summary>
    /// Kind of a node in the word database.
    /// </summary>
    public enum NodeAttributeType
    {
        ORiN3 = 0,
        RemoteEngine = 1,
        RootObject = 2,
        Controller = 3,
        Module = 4,
        Event = 5,
        File = 6,
        Job = 7,
        Stream = 8,
        Variable = 9,
    }
}
