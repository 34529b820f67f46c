using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.CodeGenerator
{
    /// <summary>
    /// Generates a program snippet, in one language, that creates and uses an object of the project tree
    /// through the ORiN3 client libraries.
    /// </summary>
    public interface ICodeGenerator
    {
        SupportedCodeLanguages Language { get; }

        /// <summary>
        /// Connects to the remote engine, wakes the provider up and attaches its root object.
        /// </summary>
        string GenerateRootObjectCode(IORiN3Data orin3Data, IORiN3RootObjectData rootObjectData);

        string GenerateControllerCode(IORiN3ControllerData controllerData);

        string GenerateModuleCode(IORiN3ModuleData moduleData);

        string GenerateEventCode(IORiN3EventData eventData);

        string GenerateFileCode(IORiN3FileData fileData);

        string GenerateJobCode(IORiN3JobData jobData);

        string GenerateStreamCode(IORiN3StreamData streamData);

        string GenerateVariableCode(IORiN3VariableData variableData);
    }
}
