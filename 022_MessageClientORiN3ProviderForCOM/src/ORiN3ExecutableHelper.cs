/*
 * Runs a named command on an ORiN3 executable for a COM caller. The COM argument bag is turned
 * into a dictionary, ExecuteAsync is waited on synchronously, and the returned dictionary is
 * wrapped as an ORiN3KeyAndValues. Failures are mapped to ProviderForCOMException in the same
 * three steps as the other helpers.
 */
using System;
using System.Collections.Generic;
using Design.ORiN3.Provider.V1.Characteristic;
using Message.Client.ORiN3.Provider.ForCOM.V1;

namespace Message.Client.ORiN3.Provider.ForCOM
{
    static internal class ORiN3ExecutableHelper
    {
        /// <summary>
        /// ORiN3KeyAndValues derives from ConcurrentDictionary, so an instance of it passes this
        /// type test and goes to ExecuteAsync as the same object. Other implementations are copied
        /// key by key, and a key that GetKeys repeats makes Dictionary.Add throw an
        /// ArgumentException, which Execute reports as Unknown.
        /// </summary>
        private static IDictionary<string, object?> ToDic(IORiN3KeyAndValues argument)
        {
            if (argument is IDictionary<string, object?> dictionary)
            {
                return dictionary;
            }

            dictionary = new Dictionary<string, object?>();
            foreach (var key in argument.GetKeys())
            {
                dictionary.Add(key, argument.GetValue(key));
            }
            return dictionary;
        }

        private static ORiN3KeyAndValues ToKeyAndVal(IDictionary<string, object?> dic)
        {
            return new ORiN3KeyAndValues(dic);
        }
        
        internal static ORiN3KeyAndValues Execute(IExecutable executable, string commandName, IORiN3KeyAndValues argument)
        {
            try
            {
                // The ConcurrentDictionary constructor copies the returned entries; a null result
                // makes it throw ArgumentNullException, which is also reported as Unknown.
                return ToKeyAndVal(executable.ExecuteAsync(commandName, ToDic(argument)).GetAwaiter().GetResult());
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
