/*
 * Exposes the tool Name and Version strings as read, without an IDataSetter base.
 */
namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    public interface IToolInformationElemSetter
    {
        string Version { get; }
        string Name { get; }
    }
}
