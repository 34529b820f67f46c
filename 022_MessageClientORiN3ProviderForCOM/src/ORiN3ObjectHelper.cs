/*
 * Gives the COM wrappers one place to read an ORiN3 object's identity and properties and to get,
 * set, remove and list its tags. Each method performs one property read or blocks on one async
 * call, and all of them map failures the same way. A ProviderForCOMException passes through
 * unchanged, a ProviderClientException keeps its message under ProviderHResult.Unknown, and
 * anything else becomes an Unknown ProviderForCOMException. SetTag is the exception: in that last
 * step it uses a fixed constant code instead.
 */
using System;
using Design.ORiN3.Provider.V1.Base;
using Message.Client.ORiN3.Provider.ForCOM.V1;


namespace Message.Client.ORiN3.Provider.ForCOM
{
    static internal class ORiN3ObjectHelper
    {
        internal static string GetId(IORiN3Object orin3Object)
        {
            try
            {
                // Plain property reads get the same mapping as the async calls, so a failing
                // getter also reaches COM as a ProviderForCOMException; Id is returned in its
                // string form.
                return orin3Object.Id.ToString();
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static int GetORiN3ObjectType(IORiN3Object orin3Object)
        {
            try
            {
                // The enum is returned as its integer value, so COM callers receive a plain int.
                return (int)orin3Object.ORiN3ObjectType;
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static System.DateTime GetCreatedDateTime(IORiN3Object orin3Object)
        {
            try
            {
                // Returned as read; only the exception mapping is added.
                return orin3Object.CreatedDateTime;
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static string GetName(IORiN3Object orin3Object)
        {
            try
            {
                return orin3Object.Name;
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static string GetOption(IORiN3Object orin3Object)
        {
            try
            {
                return orin3Object.Option;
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static int GetStatus(IORiN3Object orin3Object)
        {
            try
            {
                // Blocks until the status has been read; the int is passed on without
                // interpretation.
                return orin3Object.GetStatusAsync().GetAwaiter().GetResult();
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }

        internal static object? GetTag(IORiN3Object orin3Object, string key)
        {
            try
            {
                // Blocks on the async read; whatever GetTagAsync does for an absent key, including
                // throwing, goes through the mapping below.
                return orin3Object.GetTagAsync(key).GetAwaiter().GetResult();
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
                // key ?? "null" makes a null key visible in the message, for example [key=null],
                // instead of leaving a gap.
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred. [key=" + (key ?? "null") + "]", ex);
            }
        }

        internal static void SetTag(IORiN3Object orin3Object, string key, object? value)
        {
            try
            {
                // Blocks until the tag is stored; the value is passed to SetTagAsync as given.
                orin3Object.SetTagAsync(key, value).GetAwaiter().GetResult();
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
                // This fallback reports a fixed constant code in place of ProviderHResult.Unknown;
                // it is the only helper here that does so.
                const uint orin3Result = 0x80040200; // unknown error in provider
                // Interpolation formats the value with its ToString, and a null key or value
                // appears as null.
                throw new ProviderForCOMException((ProviderHResult)orin3Result, $"Unknown error occurred. [key= {key ?? "null"}, value={value ?? "null"}]", ex);
            }
        }

        internal static void RemoveTag(IORiN3Object orin3Object, string key)
        {
            try
            {
                // Uses the same mapping as GetTag, and the fallback message names the key.
                orin3Object.RemoveTagAsync(key).GetAwaiter().GetResult();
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
                // Reports a null key as null, the same way GetTag does.
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred. [key=" + (key ?? "null") + "]", ex);
            }
        }

        internal static string[] GetTagKeys(IORiN3Object orin3Object)
        {
            try
            {
                // Returns the array from GetTagKeysAsync as it is.
                return orin3Object.GetTagKeysAsync().GetAwaiter().GetResult();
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
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }
    }
}
