/*
 * Immutable record implementing IWordDBRecordData that keeps Attribute as a string rather than a
 * NodeAttributeType.
 */
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using System;

namespace ORiN3.Configurator.Model.Data.Project.WordDB
{
    internal record WordDBRecordData(string Id, string Name, string Attribute, string Comment) : IWordDBRecordData;
}
