/*
 * Exposes an ORiN3 controller to COM as IORiN3ControllerForCOM. Property reads, tag access,
 * status, child creation, command execution and deletion are forwarded to the static helpers,
 * which block on the async controller calls and turn failures into ProviderForCOMException.
 * Connect and Disconnect call the controller directly instead, so their exceptions reach the
 * caller as they were thrown.
 */
using System;
using System.Runtime.InteropServices;

using Design.ORiN3.Provider.V1;

namespace Message.Client.ORiN3.Provider.ForCOM.V1
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("5D5789DD-D347-45B8-92A9-CFDE4828CF71")]
    [ComDefaultInterface(typeof(IORiN3ControllerForCOM))]
    public sealed class ORiN3ControllerForCOM : IORiN3ControllerForCOM
    {
        /// <summary>
        /// Set once in the constructor; the same controller is passed to the helpers as the object,
        /// the child creator, the executable and the child.
        /// </summary>
        private IController ORiN3Object { get;}

        public string Id
        {
            get
            {
                return ORiN3ObjectHelper.GetId(ORiN3Object);
            }
        }

        public int ORiN3ObjectType
        {
            get
            {
                return ORiN3ObjectHelper.GetORiN3ObjectType(ORiN3Object);
            }
        }

        public DateTime CreatedDateTime
        {
            get
            {
                return ORiN3ObjectHelper.GetCreatedDateTime(ORiN3Object);
            }
        }

        public string Name
        {
            get
            {
                return ORiN3ObjectHelper.GetName(ORiN3Object);
            }
        }

        public string Option
        {
            get
            {
                return ORiN3ObjectHelper.GetOption(ORiN3Object);
            }
        }

        public ORiN3ControllerForCOM(IController controller)
        {
            ORiN3Object = controller;
        }

        public object? GetTag(string key)
        {
            return ORiN3ObjectHelper.GetTag(ORiN3Object, key);
        }

        public void SetTag(string key, object? value)
        {
            ORiN3ObjectHelper.SetTag(ORiN3Object, key, value);
        }

        public void RemoveTag(string key)
        {
            ORiN3ObjectHelper.RemoveTag(ORiN3Object, key);
        }

        public string[] GetTagKeys()
        {
            return ORiN3ObjectHelper.GetTagKeys(ORiN3Object);
        }

        public int GetStatus()
        {
            return ORiN3ObjectHelper.GetStatus(ORiN3Object);
        }

        /// <summary>
        /// The controller becomes the parent of the new variable, and orin3ValueType chooses the
        /// variable's CLR type inside ORiN3ChildCreatorHelper.
        /// </summary>
        public IORiN3VariableForCOM CreateVariable(string name, string typeName, string option, int orin3ValueType)
        {
            return ORiN3ChildCreatorHelper.CreateVariable(ORiN3Object, name, typeName, option, orin3ValueType);
        }
        
        public IORiN3ModuleForCOM CreateModule(string name, string typeName, string option)
        {
            return ORiN3ChildCreatorHelper.CreateModule(ORiN3Object, name, typeName, option);
        }

        /// <summary>
        /// Returns a new ORiN3KeyAndValues holding the entries the command returned.
        /// </summary>
        public IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument)
        {
            return ORiN3ExecutableHelper.Execute(ORiN3Object, commandName, argument);
        }
        
        public void Delete()
        {
            ORiN3ChildHelper.Delete(ORiN3Object);
        }

        /// <summary>
        /// Blocks until the connect call completes, without the helpers' exception mapping.
        /// </summary>
        public void Connect()
        {
            ORiN3Object.ConnectAsync().GetAwaiter().GetResult();
        }

        public void Disconnect()
        {
            ORiN3Object.DisconnectAsync().GetAwaiter().GetResult();
        }
    }
}
