/*
 * Describes one module entry in the ORiN3 object tree. It holds an enable flag, object name, type,
 * option and tag. Its obtainer and retainer members let it hold child modules, events, files,
 * jobs, streams and variables.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3ModuleData : IDisplayData, IORiN3ModuleObtainer, IORiN3ModuleRetainer, IORiN3EventObtainer, IORiN3EventRetainer, IORiN3FileObtainer, IORiN3FileRetainer, IORiN3JobObtainer, IORiN3JobRetainer, IORiN3StreamObtainer, IORiN3StreamRetainer, IORiN3VariableObtainer, IORiN3VariableRetainer
    {
        IId<IORiN3ModuleData> Id { get; }

        bool IsEnabled { get; set; }

        string ORiN3ObjectName { get; set; }

        string Type { get; set; }

        string Option { get; set; }

        string Tag { get; set; }
    }
}
