/*
 * Looks up, by a typed id, the container that holds a project object's live ORiN3 object. The
 * return type sets what a caller may do with it: controllers, files, jobs and streams can be
 * opened and closed, and every kind except the root object can be bound to a live object found
 * elsewhere.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Provider.V1;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// The containers of every object of the open project, looked up by the object's id.
    /// </summary>
    public interface IORiN3Containers
    {
        /// <summary>
        /// Returned as a plain typed container, so the overload that binds a found object is not
        /// offered here.
        /// </summary>
        IORiN3Container<IRootObject> GetORiN3RootObject(IId<IORiN3RootObjectData> id);

        IORiN3OpenerContainer<IController> GetORiN3Controller(IId<IORiN3ControllerData> id);

        IORiN3ContainerAttachable<IModule> GetORiN3Module(IId<IORiN3ModuleData> id);

        IORiN3EventContainer GetORiN3Event(IId<IORiN3EventData> id);

        IORiN3OpenerContainer<IFile> GetORiN3File(IId<IORiN3FileData> id);

        IORiN3OpenerContainer<IJob> GetORiN3Job(IId<IORiN3JobData> id);

        IORiN3OpenerContainer<IStream> GetORiN3Stream(IId<IORiN3StreamData> id);

        IORiN3VariableContainer GetORiN3Variable(IId<IORiN3VariableData> id);
    }
}
