using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.ViewModel.Attach
{
    /// <summary>
    /// Attaches the ORiN3 objects of the current project to the running providers and detaches them again.
    /// Without arguments the whole project is attached or detached; otherwise the given object (and, when
    /// <c>recursive</c> is set, its descendants) under the given parent.
    /// </summary>
    public interface IAttachmentService
    {
        void Attach();

        void Attach(IORiN3Data orin3Data, IORiN3RootObjectData rootObjectData, bool recursive);

        void Attach(IORiN3ControllerRetainer parentData, IORiN3ControllerData controllerData, bool recursive);

        void Attach(IORiN3ModuleRetainer parentData, IORiN3ModuleData moduleData, bool recursive);

        void Attach(IORiN3EventRetainer parentData, IORiN3EventData eventData);

        void Attach(IORiN3FileRetainer parentData, IORiN3FileData fileData);

        void Attach(IORiN3JobRetainer parentData, IORiN3JobData jobData);

        void Attach(IORiN3StreamRetainer parentData, IORiN3StreamData streamData);

        void Attach(IORiN3VariableRetainer parentData, IORiN3VariableData variableData);

        void Detach();

        void Detach(IORiN3RootObjectData rootObjectData);

        void Detach(IORiN3ControllerData controllerData);

        void Detach(IORiN3ModuleData moduleData);

        void Detach(IORiN3EventData eventData);

        void Detach(IORiN3FileData fileData);

        void Detach(IORiN3JobData jobData);

        void Detach(IORiN3StreamData streamData);

        void Detach(IORiN3VariableData variableData);
    }
}
