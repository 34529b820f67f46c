/*
 * Defines the dual COM interface for a variable, the leaf of the hierarchy, which a controller or
 * module creates. Its value is read and written as an object.
 */
using System;

namespace Message.Client.ORiN3.Provider.ForCOM.V1
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("6C17A172-DE89-4868-846A-678B169C14E8")]
    public interface IORiN3VariableForCOM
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
        object GetValue();
        void SetValue(object value);
        /// <summary>
        /// Unlike the other Execute methods, this one takes a bare object rather than an
        /// IORiN3KeyAndValues, but it still returns a key-value bag.
        /// </summary>
        IORiN3KeyAndValues Execute(string commandName, object argument);
        void Delete();
    }
}
