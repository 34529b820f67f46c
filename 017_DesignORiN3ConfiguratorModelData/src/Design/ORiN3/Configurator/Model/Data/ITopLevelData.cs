namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Marker of data that stands at the top of its own file part (project, workspace, ORiN3 objects).
    /// </summary>
    public interface ITopLevelData : IData
    {
    }
}
