/*
 * Record pairing a node's text Id with its NodeAttributeType.
 */
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB;

internal record IdAttributeData(string Id, NodeAttributeType Attribute) : IIdAttributeData;
