/*
 * Announces a variable added to monitoring, with its root object id, variable id and name.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.Messages;

public record MonitoringItemAddedMessage(IId<IORiN3RootObjectData> RootObjectId, IId<IORiN3VariableData> VariableId, string Name);
