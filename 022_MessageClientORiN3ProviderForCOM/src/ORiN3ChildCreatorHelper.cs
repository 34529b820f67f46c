/*
 * Creates child variables and modules of an ORiN3 object for COM callers, blocking on each async
 * creation call so that COM sees a plain synchronous method. For a variable, CreateVariable builds
 * a new ValueTypeBranch holding the name, type name and option. It hands the branch to
 * TypeSwitcher.Execute together with the caller's integer cast to ORiN3ValueType, then reads the
 * created variable back from the branch and wraps it in ORiN3VariableForCOM. Both entry points
 * turn every failure into a ProviderForCOMException: one that already is one passes through
 * unchanged, a ProviderClientException keeps its message under ProviderHResult.Unknown, and
 * anything else is reported as Unknown with the full exception text.
 */
using System;
using Design.ORiN3.Common.V1;
using Design.ORiN3.Provider.V1.Characteristic;
using Message.Client.ORiN3.Provider.ForCOM.V1;
using Message.ORiN3.Provider.V1.Branch.Switcher;

namespace Message.Client.ORiN3.Provider.ForCOM
{
    static internal class ORiN3ChildCreatorHelper
    {
        /// <summary>
        /// Branch target for TypeSwitcher: each CaseOf method picks the CLR type argument for
        /// CreateVariableAsync and leaves the result in _variable, so the case the switcher runs
        /// decides the generic type of the created variable. CreateVariable makes a new instance
        /// per call, so no variable carries over from one call to the next.
        /// </summary>
        internal class ValueTypeBranch : IValueTypeBranch
        {
            private readonly string _name;
            private readonly string _option;
            private readonly IChildCreator _childCreator;
            private readonly string _typeName;
            /// <summary>
            /// Null until a case method runs; each case overwrites it, so after the switch it holds
            /// the result of the last case called.
            /// </summary>
            private Design.ORiN3.Provider.V1.IVariable? _variable;

            internal ValueTypeBranch(IChildCreator childCreator, string name, string typeName, string option)
            {
                _childCreator = childCreator;
                _name= name;
                _typeName= typeName;
                _option= option;
            }

            /// <summary>
            /// Read after TypeSwitcher.Execute returns; if no CaseOf method set the field, this
            /// returns null, and that null is what CreateVariable hands to ORiN3VariableForCOM.
            /// </summary>
            internal Design.ORiN3.Provider.V1.IVariable? GetVariable()
            {
                return _variable;
            }

            /// <summary>
            /// GetAwaiter().GetResult() blocks the calling thread until the provider has created
            /// the variable, and it rethrows a failure as its own exception type rather than as an
            /// AggregateException, which lets CreateVariable's catch blocks recognise
            /// ProviderClientException. The cases below repeat this line with only the type
            /// argument changed.
            /// </summary>
            public void CaseOfBool()
            {
                _variable = _childCreator.CreateVariableAsync<bool>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfBoolArray()
            {
                _variable = _childCreator.CreateVariableAsync<bool[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableBool()
            {
                _variable = _childCreator.CreateVariableAsync<bool?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            /// <summary>
            /// The nullable array cases use arrays of nullable elements, for example bool?[], not
            /// nullable arrays.
            /// </summary>
            public void CaseOfNullableBoolArray()
            {
                _variable = _childCreator.CreateVariableAsync<bool?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            /// <summary>
            /// The UInt8 cases map to byte and the Int8 cases to sbyte.
            /// </summary>
            public void CaseOfUInt8()
            {
                _variable = _childCreator.CreateVariableAsync<byte>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt8Array()
            {
                _variable = _childCreator.CreateVariableAsync<byte[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt8()
            {
                _variable = _childCreator.CreateVariableAsync<byte?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt8Array()
            {
                _variable = _childCreator.CreateVariableAsync<byte?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt8()
            {
                _variable = _childCreator.CreateVariableAsync<sbyte>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt8Array()
            {
                _variable = _childCreator.CreateVariableAsync<sbyte[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt8()
            {
                _variable = _childCreator.CreateVariableAsync<sbyte?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt8Array()
            {
                _variable = _childCreator.CreateVariableAsync<sbyte?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt16()
            {
                _variable = _childCreator.CreateVariableAsync<Int16>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt16Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int16[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt16()
            {
                _variable = _childCreator.CreateVariableAsync<Int16?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt16Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int16?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt16()
            {
                _variable = _childCreator.CreateVariableAsync<UInt16>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt16Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt16[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt16()
            {
                _variable = _childCreator.CreateVariableAsync<UInt16?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt16Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt16?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt32()
            {
                _variable = _childCreator.CreateVariableAsync<Int32>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt32Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int32[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt32()
            {
                _variable = _childCreator.CreateVariableAsync<Int32?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt32Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int32?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt32()
            {
                _variable = _childCreator.CreateVariableAsync<UInt32>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt32Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt32[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt32()
            {
                _variable = _childCreator.CreateVariableAsync<UInt32?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt32Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt32?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt64()
            {
                _variable = _childCreator.CreateVariableAsync<Int64>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfInt64Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int64[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt64()
            {
                _variable = _childCreator.CreateVariableAsync<Int64?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableInt64Array()
            {
                _variable = _childCreator.CreateVariableAsync<Int64?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt64()
            {
                _variable = _childCreator.CreateVariableAsync<UInt64>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfUInt64Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt64[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt64()
            {
                _variable = _childCreator.CreateVariableAsync<UInt64?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableUInt64Array()
            {
                _variable = _childCreator.CreateVariableAsync<UInt64?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Float maps to Single, the 32-bit type; Double is the 64-bit case.
            /// </summary>
            public void CaseOfFloat()
            {
                _variable = _childCreator.CreateVariableAsync<Single>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfFloatArray()
            {
                _variable = _childCreator.CreateVariableAsync<Single[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableFloat()
            {
                _variable = _childCreator.CreateVariableAsync<Single?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableFloatArray()
            {
                _variable = _childCreator.CreateVariableAsync<Single?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfDouble()
            {
                _variable = _childCreator.CreateVariableAsync<Double>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfDoubleArray()
            {
                _variable = _childCreator.CreateVariableAsync<Double[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableDouble()
            {
                _variable = _childCreator.CreateVariableAsync<Double?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableDoubleArray()
            {
                _variable = _childCreator.CreateVariableAsync<Double?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfDateTime()
            {
                _variable = _childCreator.CreateVariableAsync<DateTime>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfDateTimeArray()
            {
                _variable = _childCreator.CreateVariableAsync<DateTime[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableDateTime()
            {
                _variable = _childCreator.CreateVariableAsync<DateTime?>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfNullableDateTimeArray()
            {
                _variable = _childCreator.CreateVariableAsync<DateTime?[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            /// <summary>
            /// string and object are reference types, so they have no separate nullable cases, and
            /// object has no array case either.
            /// </summary>
            public void CaseOfString()
            {
                _variable = _childCreator.CreateVariableAsync<string>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfStringArray()
            {
                _variable = _childCreator.CreateVariableAsync<string[]>(_name, _typeName, _option).GetAwaiter().GetResult();
            }

            public void CaseOfObject()
            {
                _variable = _childCreator.CreateVariableAsync<object>(_name, _typeName, _option).GetAwaiter().GetResult();
            }
            
            /// <summary>
            /// Used when a value type has no creatable CLR type: no variable is created, and
            /// CreateVariable turns the NotSupportedException into a ProviderForCOMException with
            /// ProviderHResult.Unknown whose message includes the exception text.
            /// </summary>
            public void CaseOfError()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// orin3ValueType arrives from COM as a plain int; name, typeName and option go unchanged
        /// to CreateVariableAsync.
        /// </summary>
        internal static IORiN3VariableForCOM CreateVariable(IChildCreator childCreator, string name, string typeName, string option, int orin3ValueType)
        {
            try
            {
                var branch = new ValueTypeBranch(childCreator, name, typeName, option);
                // Casting an int to an enum does not check that the value is a defined
                // ORiN3ValueType member, so the value reaches the switcher as it was given.
                TypeSwitcher.Execute((Design.ORiN3.Provider.V1.AutoGenerated.ORiN3ValueType)orin3ValueType, branch);
                return new ORiN3VariableForCOM(branch.GetVariable());
            }
            catch (TypeSwitcherException ex)
            {
                // The switcher wraps exceptions thrown inside a case. The inner one is mapped the
                // same way as the handlers below.
                if (ex.InnerException != null)
                {
                    // Example: a ProviderClientException with message M thrown inside a case comes
                    // out as a ProviderForCOMException with Unknown, message M and the client
                    // exception as its inner exception; a ProviderForCOMException is rethrown as
                    // the same object.
                    throw ex.InnerException switch
                    {
                        ProviderForCOMException comEx => comEx,
                        ProviderClientException clientEx => new ProviderForCOMException(ProviderHResult.Unknown, clientEx.Message, clientEx),
                        _ => new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex.InnerException}]", ex.InnerException),
                    };
                }
                // With no inner exception, the switcher's own exception is wrapped and its text is
                // embedded in the message.
                throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
            }
            catch (ProviderForCOMException)
            {
                // Rethrown unchanged so that its HResult is kept; this catch must stay ahead of
                // the Exception catch, which would otherwise rewrap it as Unknown.
                throw;
            }
            catch (ProviderClientException ex)
            {
                // Keeps the client's message but not a specific code: every client failure maps to
                // ProviderHResult.Unknown.
                throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
            }
            catch (Exception ex)
            {
                // The detail uses the exception's ToString, so the message carries the type, the
                // message and the stack trace.
                throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
            }
        }

        /// <summary>
        /// Uses the same blocking call and exception mapping as CreateVariable but without a type
        /// switch: the module is created from name, type name and option and wrapped in
        /// ORiN3ModuleForCOM.
        /// </summary>
        internal static IORiN3ModuleForCOM CreateModule(IChildCreator childCreator, string name, string typeName, string option)
        {
            try
            {
                var module = childCreator.CreateModuleAsync(name, typeName, option).GetAwaiter().GetResult();
                return new ORiN3ModuleForCOM(module);
            }
            catch (ProviderForCOMException)
            {
                throw;
            }
            catch (ProviderClientException ex)
            {
                throw new ProviderForCOMException(ProviderHResult.Unknown, ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new ProviderForCOMException(ProviderHResult.Unknown, $"Unknown error occurred. [detail={ex}]", ex);
            }
        }
    }
}
