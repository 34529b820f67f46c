/*
 * Defines the dual COM interface for the root object at the top of the hierarchy. The root creates
 * controllers, and those controllers then create modules and variables.
 */
using System;

namespace Message.Client.ORiN3.Provider.ForCOM.V1
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("65C18B54-4843-4AE4-BD3E-E6EE8449D6C6")]
    public interface IORiN3RootObjectForCOM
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
        IORiN3ControllerForCOM CreateController(string name, string typeName, string option);
        /// <summary>
        /// The timeout is an int count of milliseconds, so the longest timeout it can express is
        /// int.MaxValue, about 24.8 days.
        /// </summary>
        void Attach(string uri, int timeoutIntervalMilliseconds);
        void Shutdown();
        IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument);
        string GetInformation();
    }
}
