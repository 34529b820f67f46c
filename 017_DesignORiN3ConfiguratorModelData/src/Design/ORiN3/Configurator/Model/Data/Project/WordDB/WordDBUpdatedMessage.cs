/*
 * Empty message class with no members, so receivers can only react to its type.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.WordDB
{
    public class WordDBUpdatedMessage
    {
    }
}
