/*
 * Defines the dual COM interface for a controller, which creates modules and variables below it.
 * Because the interface is dual, clients can call it through the vtable or late-bound through
 * IDispatch.
 */
using System;

namespace Message.Client.ORiN3.Provider.ForCOM.V1
{
    /// <summary>
    /// The Guid is the interface's fixed IID, so changing it breaks COM clients built against the
    /// old one.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("A4C65FA0-F361-4898-8A63-875083F05C02")]
    public interface IORiN3ControllerForCOM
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
        /// The value type is passed as a plain int rather than as an enum type.
        /// </summary>
        IORiN3VariableForCOM CreateVariable(string name, string typeName, string option, int orin3ValueType);
        IORiN3ModuleForCOM CreateModule(string name, string typeName, string option);
        IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument);
        void Delete();
        void Connect();
        void Disconnect();
    }
}
