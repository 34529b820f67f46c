/*
 * Defines the dual COM interface for a module, which a controller creates. Unlike a controller, it
 * has no Connect, Disconnect or CreateModule, so a module can hold variables but not further
 * modules.
 */
using System;

namespace Message.Client.ORiN3.Provider.ForCOM.V1
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("368C84DC-F7F0-4F33-A20D-19B411DE1CBA")]
    public interface IORiN3ModuleForCOM
    {
        string Id { get; }
        int ORiN3ObjectType { get; }
        DateTime CreatedDateTime { get; }
        string Name { get; }
        string Option { get; }
        object GetTag(string key);
        void SetTag(string key, object tag);
        void RemoveTag(string key);
        string[] GetTagKeys();
        int GetStatus();
        /// <summary>
        /// orin3ValueType is passed as a plain int rather than as an enum type.
        /// </summary>
        IORiN3VariableForCOM CreateVariable(string name, string typeName, string option, int orin3ValueType);
        IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument);
        void Delete();
    }
}
