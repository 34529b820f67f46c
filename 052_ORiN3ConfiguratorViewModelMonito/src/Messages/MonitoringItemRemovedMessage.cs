/*
 * Announces that the variable with this id was removed from monitoring.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.Messages;

public record MonitoringItemRemovedMessage(IId<IORiN3VariableData> VariableId);
