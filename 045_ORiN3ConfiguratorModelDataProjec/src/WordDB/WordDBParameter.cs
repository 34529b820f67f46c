/*
 * Immutable record bundling a WordDB entry's fields with its child object data.
 */
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using System;
using System.Collections.Generic;


namespace ORiN3.Configurator.Model.Data.Project.WordDB
{
    /// <summary>
    /// Record equality compares ChildrenDataArray by reference, not by its contents.
    /// </summary>
    internal record WordDBParameter(string Id, string Name, NodeAttributeType Attribute, string Comment, IReadOnlyCollection<IORiN3ObjectData> ChildrenDataArray);
}
