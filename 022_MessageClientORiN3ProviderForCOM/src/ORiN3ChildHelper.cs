/*
 * Deletes an ORiN3 child for a COM caller by blocking on its async delete; a
 * ProviderForCOMException passes through unchanged, a ProviderClientException keeps its message
 * under ProviderHResult.Unknown, and any other failure becomes Unknown.
 */
using System;
using Design.ORiN3.Provider.V1.Base;
using Message.Client.ORiN3.Provider.ForCOM.V1;


namespace Message.Client.ORiN3.Provider.ForCOM
{
    static internal class ORiN3ChildHelper
    {
        internal static void Delete(IChild child)
        {
            try
            {
                child.DeleteAsync().GetAwaiter().GetResult();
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
                // This message carries no detail text; the original exception is kept only as the
                // inner exception.
                throw new ProviderForCOMException(ProviderHResult.Unknown, "Unknown error occurred.", ex);
            }
        }
    }
}
