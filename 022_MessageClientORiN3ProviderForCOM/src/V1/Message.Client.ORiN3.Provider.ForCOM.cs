/*
 * Exposes ORiN3 provider objects to COM clients through COM-visible wrapper classes for the root
 * object, modules and variables. A COM client first calls Attach on the root wrapper, which opens
 * a gRPC channel and attaches synchronously. Until then, and again after Shutdown, every root
 * member that reaches the provider throws a not-initialized error. Module and variable wrappers
 * keep the provider object they were built with and forward calls to shared helper classes,
 * blocking on each asynchronous provider call. Variable reads and writes go through a type
 * switcher keyed on the variable's value type, and failures become ProviderForCOMException, whose
 * HResult is the code a COM caller sees.
 */
using Message.Client.ORiN3.Provider.V1;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Message.Client.ORiN3.Provider.ForCOM.V1;

/// <summary>
/// Wraps a module passed in by whoever creates it. Each property read and method call goes straight
/// to the shared helpers with the held module, so nothing is cached in this class and every access
/// asks again.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("F572D276-BD08-4CE3-8E62-CE7D4420BE3D")]
[ComDefaultInterface(typeof(IORiN3ModuleForCOM))]
public class ORiN3ModuleForCOM : IORiN3ModuleForCOM
{
    /// <summary>
    /// Set once in the constructor and never replaced; there is no null check here.
    /// </summary>
    private Design.ORiN3.Provider.V1.IModule ORiN3Object { get; }
    public string Id => ORiN3ObjectHelper.GetId(ORiN3Object);

    public int ORiN3ObjectType => ORiN3ObjectHelper.GetORiN3ObjectType(ORiN3Object);

    public DateTime CreatedDateTime => ORiN3ObjectHelper.GetCreatedDateTime(ORiN3Object);

    public string Name => ORiN3ObjectHelper.GetName(ORiN3Object);

    public string Option => ORiN3ObjectHelper.GetOption(ORiN3Object);

    public ORiN3ModuleForCOM(Design.ORiN3.Provider.V1.IModule module)
    {
        ORiN3Object = module;
    }

    public object GetTag(string key)
    {
        return ORiN3ObjectHelper.GetTag(ORiN3Object, key);
    }

    public void SetTag(string key, object value)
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
    /// Creates a variable under this module. The raw ORiN3 value type code is passed through to the
    /// helper, which returns the COM-facing variable.
    /// </summary>
    public IORiN3VariableForCOM CreateVariable(string name, string typeName, string option, int orin3ValueType)
    {
        return ORiN3ChildCreatorHelper.CreateVariable(ORiN3Object, name, typeName, option, orin3ValueType);
    }

    /// <summary>
    /// The argument is already the COM key/value interface, so the helper overload is bound at
    /// compile time, unlike the variable wrapper's Execute.
    /// </summary>
    public IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument)
    {
        return ORiN3ExecutableHelper.Execute(ORiN3Object, commandName, argument);
    }

    /// <summary>
    /// After deletion the wrapper still holds its module reference.
    /// </summary>
    public void Delete()
    {
        ORiN3ChildHelper.Delete(ORiN3Object);
    }
}

/// <summary>
/// Entry point for COM clients. Unlike the module and variable wrappers, it takes no constructor
/// argument, so it can be created directly, and Attach must be called before any other member.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("3FCEF65D-10E6-47D5-826F-23BC54F5C8C9")]
[ComDefaultInterface(typeof(IORiN3RootObjectForCOM))]
public sealed class ORiN3RootObjectForCOM : IORiN3RootObjectForCOM
{
    /// <summary>
    /// Null before Attach and after a successful Shutdown. Attach assigns it only when attaching
    /// succeeds, so a failed Attach keeps any root that was attached earlier.
    /// </summary>
    private Design.ORiN3.Provider.V1.IRootObject? _rootObject;
    /// <summary>
    /// Every member that reaches the provider passes through this guard. It throws
    /// ProviderNotInitialized instead of returning null, so the value it returns is never null
    /// despite the nullable type.
    /// </summary>
    private Design.ORiN3.Provider.V1.IRootObject? ORiN3Object
    {
        get
        {
            if (_rootObject == null)
            {
                throw new ProviderForCOMException(ProviderHResult.ProviderNotInitialized, $"{nameof(IORiN3RootObjectForCOM)} not initialized.");
            }

            return _rootObject;
        }
    }

    /// <summary>
    /// These properties run the guard on each access, before the helper call, so reading them while
    /// unattached throws ProviderNotInitialized.
    /// </summary>
    public string Id => ORiN3ObjectHelper.GetId(ORiN3Object);

    public int ORiN3ObjectType => ORiN3ObjectHelper.GetORiN3ObjectType(ORiN3Object);

    public DateTime CreatedDateTime => ORiN3ObjectHelper.GetCreatedDateTime(ORiN3Object);

    public string Name => ORiN3ObjectHelper.GetName(ORiN3Object);

    public string Option => ORiN3ObjectHelper.GetOption(ORiN3Object);

    public object GetTag(string key)
    {
        return ORiN3ObjectHelper.GetTag(ORiN3Object, key);
    }

    public void SetTag(string key, object value)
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

    public IORiN3ControllerForCOM CreateController(string name, string typeName, string option)
    {
        // The catch order matters. A ProviderForCOMException, such as the guard's not-initialized
        // error, is rethrown unchanged so its HResult survives. Provider client errors keep their
        // message under Unknown, and anything else becomes a generic Unknown. Attach, Shutdown and
        // GetInformation follow the same pattern.
        try
        {
            // The root must also implement IControllerCreator; otherwise the cast throws
            // InvalidCastException, which the last catch turns into Unknown. The call blocks until
            // the controller is created, and the result is wrapped for COM.
            var controller = ((Design.ORiN3.Provider.V1.Characteristic.IControllerCreator)ORiN3Object).CreateControllerAsync(name, typeName, option).GetAwaiter().GetResult();
            return new ORiN3ControllerForCOM(controller);
        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (ProviderClientException ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
        }
        catch (Exception ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
        }
    }

    /// <summary>
    /// Wraps channel creation so that a malformed address surfaces with the
    /// FailedToCreateGrapChannel code and the uri in the message; the text "null" is printed when
    /// uri is null.
    /// </summary>
    private static Grpc.Net.Client.GrpcChannel CreateChannel(string uri)
    {
        try
        {
            return Grpc.Net.Client.GrpcChannel.ForAddress(uri);
        }
        catch (Exception ex)
        {
            throw new ProviderForCOMException(ProviderHResult.FailedToCreateGrapChannel, $"Failed To Create GrapChannel. [uri={uri ?? "null"}]", ex);
        }
    }

    /// <summary>
    /// Connects to a provider at uri and blocks until attached. The timeout must be zero or more
    /// because it is passed on as an unsigned value.
    /// </summary>
    public void Attach(string uri, int timeoutIntervalMilliseconds)
    {
        // This check runs before the unsigned cast below; without it, -1 would become 4294967295
        // milliseconds instead of being rejected.
        if (timeoutIntervalMilliseconds < 0)
        {
            unchecked
            {
                // The hex literal is larger than int.MaxValue, so it is a uint constant and only
                // converts to the negative int HResult inside unchecked.
                var hresult = (int)0x80042003;
                throw new ProviderForCOMException((ProviderHResult)hresult, $"Invalid argument. [{nameof(timeoutIntervalMilliseconds)}={timeoutIntervalMilliseconds}]");
            }

        }

        try
        {
            // The channel is created inside the try, so its FailedToCreateGrapChannel exception
            // passes through the first catch unchanged. The field is assigned only after
            // AttachAsync completes.
            _rootObject = ORiN3RootObject.AttachAsync(CreateChannel(uri), (uint)timeoutIntervalMilliseconds).GetAwaiter().GetResult();
        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (ProviderClientException ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
        }
        catch (Exception ex)
        {
            // Other failures get this separate code rather than Unknown, and the message echoes
            // the uri and timeout for diagnosis.
            unchecked
            {
                var hresult = (int)0x80042000;
                throw new ProviderForCOMException((ProviderHResult)hresult
                        , $"Unknown error occurred. [{nameof(uri)}={uri ?? "null"}, {nameof(timeoutIntervalMilliseconds)}={timeoutIntervalMilliseconds}]", ex);
            }
        }
    }

    /// <summary>
    /// Shuts down the provider, disposes it, and then clears the field so the guard rejects later
    /// calls. If ShutdownAsync or Dispose throws, the field stays set. Calling Shutdown again after
    /// it succeeds throws ProviderNotInitialized.
    /// </summary>
    public void Shutdown()
    {
        try
        {
            ORiN3Object.ShutdownAsync().GetAwaiter().GetResult();
            ((IDisposable)ORiN3Object).Dispose();
            // Cleared last, so the root is released only once shutdown and disposal have both
            // succeeded.
            _rootObject = null;
        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (ProviderClientException ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
        }
        catch (Exception ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
        }
    }

    /// <summary>
    /// There is no try/catch here, so exceptions from the guard or the helper leave this method as
    /// they were thrown.
    /// </summary>
    public IORiN3KeyAndValues Execute(string commandName, IORiN3KeyAndValues argument)
    {
        return ORiN3ExecutableHelper.Execute(ORiN3Object, commandName, argument);
    }

    public string GetInformation()
    {
        try
        {
            var information = ORiN3Object.GetInformationAsync().GetAwaiter().GetResult();
            // Only the provider configuration string is returned; the other fields of the
            // information result are dropped.
            return information.ORiN3ProviderConfig;
        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (ProviderClientException ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
        }
        catch (Exception ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
        }
    }

    /// <summary>
    /// This class id differs from this class's own Guid attribute and is passed to the surrogate
    /// registration together with the type library path.
    /// </summary>
    static readonly Guid _serverClassGuid = new ("1B3C9F96-1DCB-49C4-96DC-70C22B78C30F");
    /// <summary>
    /// Resolved once at type initialization to the .tlb next to this assembly. If the assembly
    /// location has no directory, the initializer throws and the class fails on first use.
    /// </summary>
    static readonly string _tlbPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new Exception()
                                             , "Message.Client.ORiN3.Provider.ForCOM.tlb");

    /// <summary>
    /// Registration tooling calls this with the type being registered. The guard makes sure the
    /// surrogate entries are written only for ORiN3RootObjectForCOM and not for any other type.
    /// </summary>
    [ComRegisterFunction]
    static internal void RegisterFunction(Type t)
    {
        if (t != typeof(ORiN3RootObjectForCOM))
        {
            return;
        }

        ComRegistration.DllSurrogate.Register(_serverClassGuid, _tlbPath);
    }

    /// <summary>
    /// Mirrors RegisterFunction with the same class id and type library path, so the two must be
    /// kept in step.
    /// </summary>
    [ComUnregisterFunction]
    static internal void UnregisterFunction(Type t)
    {
        if (t != typeof(ORiN3RootObjectForCOM))
        {
            return;
        }

        ComRegistration.DllSurrogate.Unregister(_serverClassGuid, _tlbPath);
    }
}

/// <summary>
/// Wraps one provider variable. Value reads and writes go through a type switcher, so an untyped
/// COM object can be matched to the variable's typed interface.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("1EDAB5F9-F345-43F2-9A70-C790D9591AC3")]
[ComDefaultInterface(typeof(IORiN3VariableForCOM))]
public sealed class ORiN3VariableForCOM : IORiN3VariableForCOM
{
    private Design.ORiN3.Provider.V1.IVariable ORiN3Object { get; }
    public string Id => ORiN3ObjectHelper.GetId(ORiN3Object);

    public int ORiN3ObjectType => ORiN3ObjectHelper.GetORiN3ObjectType(ORiN3Object);

    public DateTime CreatedDateTime => ORiN3ObjectHelper.GetCreatedDateTime(ORiN3Object);

    public string Name => ORiN3ObjectHelper.GetName(ORiN3Object);

    public string Option => ORiN3ObjectHelper.GetOption(ORiN3Object);

    public ORiN3VariableForCOM(Design.ORiN3.Provider.V1.IVariable variable)
    {
        ORiN3Object = variable;
    }

    public object GetTag(string key)
    {
        return ORiN3ObjectHelper.GetTag(ORiN3Object, key);
    }

    public void SetTag(string key, object value)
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
    /// Write side of the type switch. The switcher calls the CaseOf method for the variable's value
    /// type, and that case casts the variable to IVariable&lt;T&gt; and Value to T before a
    /// blocking SetValueAsync.
    /// </summary>
    [SuppressMessage("Roslynator", "RCS1047:Non-asynchronous method name should not end with 'Async'.", Justification = "<Pending>")]
    internal class SetValueTypeBranch : Design.ORiN3.Common.V1.IValueTypeBranch
    {
        private readonly Design.ORiN3.Provider.V1.IVariable _variable;

        /// <summary>
        /// Must be set before the switch runs; SetValue assigns it in the object initializer.
        /// </summary>
        internal object Value { get; set; } = new();

        internal SetValueTypeBranch(Design.ORiN3.Provider.V1.IVariable variable)
        {
            _variable = variable;
        }

        /// <summary>
        /// (T)Value is an unbox or reference cast, not a conversion. A boxed int 5 sent to a Double
        /// variable throws InvalidCastException, and so does a variable that does not implement
        /// IVariable&lt;T&gt;. A null Value passes for the string, array, nullable and object cases
        /// but throws for plain value types.
        /// </summary>
        void SetValue<T>()
        {
            ((Design.ORiN3.Provider.V1.IVariable<T>)_variable).SetValueAsync((T)Value).GetAwaiter().GetResult();
        }

        public void CaseOfBool()
        {
            SetValue<bool>();
        }

        public void CaseOfBoolArray()
        {
            SetValue<bool[]>();
        }

        public void CaseOfNullableBool()
        {
            SetValue<bool?>();
        }

        public void CaseOfNullableBoolArray()
        {
            SetValue<bool?[]>();
        }

        public void CaseOfUInt8()
        {
            SetValue<byte>();
        }

        public void CaseOfUInt8Array()
        {
            SetValue<byte[]>();
        }

        public void CaseOfNullableUInt8()
        {
            SetValue<byte?>();
        }

        public void CaseOfNullableUInt8Array()
        {
            SetValue<byte?[]>();
        }

        public void CaseOfInt8()
        {
            SetValue<sbyte>();
        }

        public void CaseOfInt8Array()
        {
            SetValue<sbyte[]>();
        }

        public void CaseOfNullableInt8()
        {
            SetValue<sbyte?>();
        }

        public void CaseOfNullableInt8Array()
        {
            SetValue<sbyte?[]>();
        }

        public void CaseOfUInt16()
        {
            SetValue<ushort>();
        }

        public void CaseOfUInt16Array()
        {
            SetValue<ushort[]>();
        }

        public void CaseOfNullableUInt16()
        {
            SetValue<ushort?>();
        }

        public void CaseOfNullableUInt16Array()
        {
            SetValue<ushort?[]>();
        }

        public void CaseOfInt16()
        {
            SetValue<short>();
        }

        public void CaseOfInt16Array()
        {
            SetValue<short[]>();
        }

        public void CaseOfNullableInt16()
        {
            SetValue<short?>();
        }

        public void CaseOfNullableInt16Array()
        {
            SetValue<short?[]>();
        }

        public void CaseOfUInt32()
        {
            SetValue<uint>();
        }

        public void CaseOfUInt32Array()
        {
            SetValue<uint[]>();
        }

        public void CaseOfNullableUInt32()
        {
            SetValue<uint?>();
        }

        public void CaseOfNullableUInt32Array()
        {
            SetValue<uint?[]>();
        }

        public void CaseOfInt32()
        {
            SetValue<int>();
        }

        public void CaseOfInt32Array()
        {
            SetValue<int[]>();
        }

        public void CaseOfNullableInt32()
        {
            SetValue<int?>();
        }

        public void CaseOfNullableInt32Array()
        {
            SetValue<int?[]>();
        }

        public void CaseOfUInt64()
        {
            SetValue<ulong>();
        }

        public void CaseOfUInt64Array()
        {
            SetValue<ulong[]>();
        }

        public void CaseOfNullableUInt64()
        {
            SetValue<ulong?>();
        }

        public void CaseOfNullableUInt64Array()
        {
            SetValue<ulong?[]>();
        }

        public void CaseOfInt64()
        {
            SetValue<long>();
        }

        public void CaseOfInt64Array()
        {
            SetValue<long[]>();
        }

        public void CaseOfNullableInt64()
        {
            SetValue<long?>();
        }

        public void CaseOfNullableInt64Array()
        {
            SetValue<long?[]>();
        }

        public void CaseOfFloat()
        {
            SetValue<float>();
        }

        public void CaseOfFloatArray()
        {
            SetValue<float[]>();
        }

        public void CaseOfNullableFloat()
        {
            SetValue<float?>();
        }

        public void CaseOfNullableFloatArray()
        {
            SetValue<float?[]>();
        }

        public void CaseOfDouble()
        {
            SetValue<double>();
        }

        public void CaseOfDoubleArray()
        {
            SetValue<double[]>();
        }

        public void CaseOfNullableDouble()
        {
            SetValue<double?>();
        }

        public void CaseOfNullableDoubleArray()
        {
            SetValue<double?[]>();
        }

        public void CaseOfDateTime()
        {
            SetValue<DateTime>();
        }

        public void CaseOfDateTimeArray()
        {
            SetValue<DateTime[]>();
        }

        public void CaseOfNullableDateTime()
        {
            SetValue<DateTime?>();
        }

        public void CaseOfNullableDateTimeArray()
        {
            SetValue<DateTime?[]>();
        }

        public void CaseOfString()
        {
            SetValue<string>();
        }

        public void CaseOfStringArray()
        {
            SetValue<string[]>();
        }

        /// <summary>
        /// For object-typed variables, casting Value to object always succeeds, so any value is
        /// accepted.
        /// </summary>
        public void CaseOfObject()
        {
            SetValue<object>();
        }

        public void CaseOfError()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Builds a read branch, lets the switcher run the case for the variable's value type, and
    /// returns what that case stored.
    /// </summary>
    public object GetValue()
    {
        try
        {
            var branch = new GetValueTypeBranch(ORiN3Object);
            // ORiN3ValueType is read from the variable on each call and decides which case runs;
            // CaseOfInt32, for example, reads through IVariable<int> and stores the boxed int.
            Message.ORiN3.Provider.V1.Branch.Switcher.TypeSwitcher.Execute(ORiN3Object.ORiN3ValueType, branch);
            return branch.Value;

        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (Exception ex)
        {
            // Unlike SetValue, a TypeSwitcherException is not unwrapped here; the whole exception
            // text goes into the message.
            throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
        }
    }

    /// <summary>
    /// The value is not converted, so its runtime type must match the variable's type exactly, as
    /// described on SetValueTypeBranch.SetValue.
    /// </summary>
    public void SetValue(object value)
    {
        try
        {
            // A new branch is built for each call, so concurrent writes do not share Value.
            var branch = new SetValueTypeBranch(ORiN3Object)
            {
                Value = value
            };

            Message.ORiN3.Provider.V1.Branch.Switcher.TypeSwitcher.Execute(ORiN3Object.ORiN3ValueType, branch);
        }
        catch (Message.ORiN3.Provider.V1.Branch.Switcher.TypeSwitcherException ex)
        {
            // When the switcher's exception carries an inner exception, such as a cast failure
            // from a case, that inner exception becomes both the message and the cause, so COM
            // callers see the real reason.
            if (ex.InnerException != null)
            {
                throw new ProviderForCOMException(ProviderHResult.Unknown, $"{ex.InnerException.Message}. [detail={ex.InnerException}]", ex.InnerException);
            }
            else
            {
                throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
            }
        }
        catch (ProviderForCOMException)
        {
            //ORiN3 provider for COM
            throw;
        }
        catch (Exception ex)
        {
            throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
        }
    }

    /// <summary>
    /// Read side of the type switch. Value starts as a new plain object and holds the typed result
    /// only after a case has run.
    /// </summary>
    [SuppressMessage("Roslynator", "RCS1213:Remove unused member declaration.", Justification = "<Pending>")]
    internal class GetValueTypeBranch : Design.ORiN3.Common.V1.IValueTypeBranch
    {
        private readonly Design.ORiN3.Provider.V1.IVariable _variable;

        internal object Value { get; set; } = new();

        internal GetValueTypeBranch(Design.ORiN3.Provider.V1.IVariable variable)
        {
            _variable = variable;
        }

        /// <summary>
        /// Throws InvalidCastException if the variable does not implement IVariable&lt;T&gt; for
        /// the chosen case; the result is stored as object, boxed for value types.
        /// </summary>
        void GetValue<T>()
        {
            Value = ((Design.ORiN3.Provider.V1.IVariable<T>)_variable).GetValueAsync().GetAwaiter().GetResult();
        }

        public void CaseOfBool()
        {
            GetValue<bool>();
        }

        public void CaseOfBoolArray()
        {
            GetValue<bool[]>();
        }

        public void CaseOfNullableBool()
        {
            GetValue<bool?>();
        }

        public void CaseOfNullableBoolArray()
        {
            GetValue<bool?[]>();
        }

        public void CaseOfUInt8()
        {
            GetValue<byte>();
        }

        public void CaseOfUInt8Array()
        {
            GetValue<byte[]>();
        }

        public void CaseOfNullableUInt8()
        {
            GetValue<byte?>();
        }

        public void CaseOfNullableUInt8Array()
        {
            GetValue<byte?[]>();
        }

        public void CaseOfInt8()
        {
            GetValue<sbyte>();
        }

        public void CaseOfInt8Array()
        {
            GetValue<sbyte[]>();
        }

        public void CaseOfNullableInt8()
        {
            GetValue<sbyte?>();
        }

        public void CaseOfNullableInt8Array()
        {
            GetValue<sbyte?[]>();
        }

        public void CaseOfUInt16()
        {
            GetValue<ushort>();
        }

        public void CaseOfUInt16Array()
        {
            GetValue<ushort[]>();
        }

        public void CaseOfNullableUInt16()
        {
            GetValue<ushort?>();
        }

        public void CaseOfNullableUInt16Array()
        {
            GetValue<ushort?[]>();
        }

        public void CaseOfInt16()
        {
            GetValue<short>();
        }

        public void CaseOfInt16Array()
        {
            GetValue<short[]>();
        }

        public void CaseOfNullableInt16()
        {
            GetValue<short?>();
        }

        public void CaseOfNullableInt16Array()
        {
            GetValue<short?[]>();
        }

        public void CaseOfUInt32()
        {
            GetValue<uint>();
        }

        public void CaseOfUInt32Array()
        {
            GetValue<uint[]>();
        }

        public void CaseOfNullableUInt32()
        {
            GetValue<uint?>();
        }

        public void CaseOfNullableUInt32Array()
        {
            GetValue<uint?[]>();
        }

        public void CaseOfInt32()
        {
            GetValue<int>();
        }

        public void CaseOfInt32Array()
        {
            GetValue<int[]>();
        }

        public void CaseOfNullableInt32()
        {
            GetValue<int?>();
        }

        public void CaseOfNullableInt32Array()
        {
            GetValue<int?[]>();
        }

        public void CaseOfUInt64()
        {
            GetValue<ulong>();
        }

        public void CaseOfUInt64Array()
        {
            GetValue<ulong[]>();
        }

        public void CaseOfNullableUInt64()
        {
            GetValue<ulong?>();
        }

        public void CaseOfNullableUInt64Array()
        {
            GetValue<ulong?[]>();
        }

        public void CaseOfInt64()
        {
            GetValue<long>();
        }

        public void CaseOfInt64Array()
        {
            GetValue<long[]>();
        }

        public void CaseOfNullableInt64()
        {
            GetValue<long?>();
        }

        public void CaseOfNullableInt64Array()
        {
            GetValue<long?[]>();
        }

        public void CaseOfFloat()
        {
            GetValue<float>();
        }

        public void CaseOfFloatArray()
        {
            GetValue<float[]>();
        }

        public void CaseOfNullableFloat()
        {
            GetValue<float?>();
        }

        public void CaseOfNullableFloatArray()
        {
            GetValue<float?[]>();
        }

        public void CaseOfDouble()
        {
            GetValue<double>();
        }

        public void CaseOfDoubleArray()
        {
            GetValue<double[]>();
        }

        public void CaseOfNullableDouble()
        {
            GetValue<double?>();
        }

        public void CaseOfNullableDoubleArray()
        {
            GetValue<double?[]>();
        }

        public void CaseOfDateTime()
        {
            GetValue<DateTime>();
        }

        public void CaseOfDateTimeArray()
        {
            GetValue<DateTime[]>();
        }

        public void CaseOfNullableDateTime()
        {
            GetValue<DateTime?>();
        }

        public void CaseOfNullableDateTimeArray()
        {
            GetValue<DateTime?[]>();
        }

        public void CaseOfString()
        {
            GetValue<string>();
        }

        public void CaseOfStringArray()
        {
            GetValue<string[]>();
        }

        public void CaseOfObject()
        {
            GetValue<object>();
        }

        public void CaseOfError()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The argument is cast to dynamic, so the helper overload is chosen at run time from the
    /// argument's actual type. If no overload fits, the RuntimeBinderException is not wrapped here.
    /// </summary>
    public IORiN3KeyAndValues Execute(string commandName, object argument)
    {
        return ORiN3ExecutableHelper.Execute(ORiN3Object, commandName, (dynamic)argument);
    }
    /// <summary>
    /// Uses the same helper as the module's Delete; the wrapper still holds its variable reference
    /// afterwards.
    /// </summary>
    public void Delete()
    {
        ORiN3ChildHelper.Delete(ORiN3Object);
    }
}

/// <summary>
/// Carries a ProviderHResult as the exception's HResult, which .NET COM interop returns to the COM
/// caller as the failing call's HRESULT. Constructors without a code keep the base default.
/// </summary>
[Serializable]
[SuppressMessage("Minor Code Smell", "S1194:The Exception class should be extended, but never used in a 'catch' block.", Justification = "<Pending>")]
internal class ProviderForCOMException : ApplicationException
{
    public ProviderForCOMException()
    {
    }

    public ProviderForCOMException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Chains to the message constructor and then overwrites HResult with the code. Codes above
    /// int.MaxValue arrive as negative values, as in Attach.
    /// </summary>
    public ProviderForCOMException(ProviderHResult hresult, string message)
        : this(message)
    {
        HResult = (int)hresult;
    }

    public ProviderForCOMException(ProviderHResult hresult, string message, Exception innerException)
        : this(message, innerException)
    {
        HResult = (int)hresult;
    }

    /// <summary>
    /// Used by the other coded constructor, so both paths keep the inner exception as well as
    /// setting HResult.
    /// </summary>
    public ProviderForCOMException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
