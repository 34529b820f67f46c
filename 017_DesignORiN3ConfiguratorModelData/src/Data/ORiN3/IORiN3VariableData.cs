/*
 * Describes one variable entry with the same fields as a stream plus a ValueType of
 * ORiN3VariableValueType. It declares no obtainer or retainer, so it has no children.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3VariableData : IDisplayData, IORiN3ObjectData
    {
        IId<IORiN3VariableData> Id { get; }

        bool IsEnabled { get; set; }

        string ORiN3ObjectName { get; set; }

        string Type { get; set; }

        ORiN3VariableValueType ValueType { get; set; }

        string Option { get; set; }

        string Tag { get; set; }
    }
}
