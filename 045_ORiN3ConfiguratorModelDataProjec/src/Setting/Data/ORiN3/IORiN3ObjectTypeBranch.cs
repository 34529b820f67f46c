/*
 * Declares one handler for each ORiN3 object kind, from the ORiN3 root down through controllers,
 * modules, variables, files, streams, jobs and events, and each handler takes that kind's data
 * interface. CaseOfError receives the general object data instead.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

internal interface IORiN3ObjectTypeBranch
{
    void CaseOfORiN3(IORiN3Data orin3Data);
    void CaseOfRootObject(IORiN3RootObjectData rootObjectData);
    void CaseOfController(IORiN3ControllerData controllerData);
    void CaseOfModule(IORiN3ModuleData moduleData);
    void CaseOfVariable(IORiN3VariableData variableData);
    void CaseOfFile(IORiN3FileData fileData);
    void CaseOfStream(IORiN3StreamData streamData);
    void CaseOfJob(IORiN3JobData jobData);
    void CaseOfEvent(IORiN3EventData eventData);
    void CaseOfError(IORiN3ObjectData objectData);
}
