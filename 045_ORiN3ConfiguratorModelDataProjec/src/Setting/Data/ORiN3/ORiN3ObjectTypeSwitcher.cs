/*
 * Dispatches an ORiN3 object to the one branch callback that matches its data interface, a
 * visitor-style switch built from type tests. The caller supplies an IORiN3ObjectTypeBranch
 * implementation and gets exactly one Case call for each Execute.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal static class ORiN3ObjectTypeSwitcher
    {

        /// <param name="branch"></param>
        /// <param name="objectData"></param>
        internal static void Execute(IORiN3ObjectTypeBranch branch, IORiN3ObjectData objectData)
        {
            // Tests run top to bottom and the first match wins, so an object implementing more
            // than one of these interfaces is handled only by the earliest check; reordering the
            // checks changes which callback runs.
            if (objectData is IORiN3Data data)
            {
                branch.CaseOfORiN3(data);
            }
            else if (objectData is IORiN3RootObjectData rootObject)
            {
                branch.CaseOfRootObject(rootObject);
            }
            else if (objectData is IORiN3ControllerData controllerData)
            {
                branch.CaseOfController(controllerData);
            }
            else if (objectData is IORiN3EventData eventData)
            {
                branch.CaseOfEvent(eventData);
            }
            else if (objectData is IORiN3FileData fileData)
            {
                branch.CaseOfFile(fileData);
            }
            else if (objectData is IORiN3JobData jobData)
            {
                branch.CaseOfJob(jobData);
            }
            else if (objectData is IORiN3ModuleData moduleData)
            {
                branch.CaseOfModule(moduleData);
            }
            else if (objectData is IORiN3StreamData streamData)
            {
                branch.CaseOfStream(streamData);
            }
            else if (objectData is IORiN3VariableData variableData)
            {
                branch.CaseOfVariable(variableData);
            }
            else
            {
                // Reached by any type that none of the nine checks match, and also by a null
                // objectData, since an is-test on null is false.
                branch.CaseOfError(objectData);
            }
        }
    }
}
