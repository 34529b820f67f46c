
/*
 * Top-level view over the whole ORiN3 object set. Every node kind can be looked up here, but only
 * IORiN3Data entries can be added or moved.
 */
namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ObjectsData : IORiN3Obtainer, IORiN3Retainer, IORiN3RootObjectObtainer, IORiN3ControllerObtainer, IORiN3ModuleObtainer, IORiN3EventObtainer, IORiN3FileObtainer, IORiN3JobObtainer, IORiN3StreamObtainer, IORiN3VariableObtainer, ITopLevelData
    {
        IId<IORiN3ObjectsData> Id { get; }
    }
}
