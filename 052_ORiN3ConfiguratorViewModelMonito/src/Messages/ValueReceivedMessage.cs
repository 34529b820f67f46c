/*
 * Carries a received value, typed as object, for the variable with this id.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.Monitor.Messages;

public record ValueReceivedMessage(IId<IORiN3VariableData> Id, object Value);
