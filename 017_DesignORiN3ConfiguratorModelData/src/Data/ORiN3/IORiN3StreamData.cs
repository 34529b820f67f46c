/*
 * Describes one stream entry with an enable flag, object name, type, option and tag. It declares
 * no obtainer or retainer, so it holds no children.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3StreamData : IDisplayData, IORiN3ObjectData
    {
        IId<IORiN3StreamData> Id { get; }

        bool IsEnabled { get; set; }

        string ORiN3ObjectName { get; set; }

        string Type { get; set; }

        string Option { get; set; }

        string Tag { get; set; }
    }
}
