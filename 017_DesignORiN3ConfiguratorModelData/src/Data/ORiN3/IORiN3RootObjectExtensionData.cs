/*
 * A single extension key/value pair; its Guid is read-only while Key and Value can be edited.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3RootObjectExtensionData
    {
        Guid Guid { get; }

        string Key { get; set; }

        string Value { get; set; }
    }
}
