/*
 * Empty marker class with no members; only its type carries meaning.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ObjectsCollectionChangedMessage
    {
    }
}
