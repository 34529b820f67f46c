/*
 * Delegate for events that carry no arguments and return nothing.
 */
namespace ORiN3.Configurator.Model.Project;

internal delegate void EmptyEventHandler();
