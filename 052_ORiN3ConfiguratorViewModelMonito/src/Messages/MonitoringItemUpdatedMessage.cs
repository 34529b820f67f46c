/*
 * Announces changed monitoring details for a variable: its root object id, variable id and name.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.Messages;

public record MonitoringItemUpdatedMessage(IId<IORiN3RootObjectData> RootObjectId, IId<IORiN3VariableData> VariableId, string Name);
