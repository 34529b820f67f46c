namespace Design.ORiN3.Configurator.Model.Project.Messages
{
    /// <summary>
    /// Sent when the current project has been replaced by a new, empty one.
    /// </summary>
    public class NewProjectCreatedMessage
    {
    }
}
