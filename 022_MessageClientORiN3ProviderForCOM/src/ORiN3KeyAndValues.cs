/*
 * A thread-safe, string-keyed value bag exposed to COM only through IORiN3KeyAndValues, since
 * ClassInterfaceType.None generates no class interface. Add, GetValue and Remove replace the
 * dictionary's own outcomes for duplicate or missing keys with a ProviderForCOMException that
 * carries ProviderHResult.InvalidArgument and names the key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Message.Client.ORiN3.Provider.ForCOM.V1;

namespace Message.Client.ORiN3.Provider.ForCOM
{
    /// <summary>
    /// The Guid is this class's COM identity, so changing it breaks clients bound to the existing
    /// one.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("A7847A3B-4F8D-4D84-B3DC-0CC0CAE4C226")]
    [ComDefaultInterface(typeof(IORiN3KeyAndValues))]
    public class ORiN3KeyAndValues : ConcurrentDictionary<string, object?>, IORiN3KeyAndValues
    {
        public ORiN3KeyAndValues() : base()
        {}
        public ORiN3KeyAndValues(IDictionary<string, object?> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// A duplicate key leaves the stored value in place and throws: Add("a", 1) followed by
        /// Add("a", 2) keeps 1.
        /// </summary>
        public void Add(string key, object? value)
        {
            if (!TryAdd(key, value))
            {
                throw new ProviderForCOMException(ProviderHResult.InvalidArgument, "An item with the same key has already been added. [key=" + key + "].");
            }
        }

        /// <summary>
        /// Returns a snapshot: keys added or removed afterwards do not change the returned array.
        /// </summary>
        public string[] GetKeys()
        {
            return Keys.ToArray();
        }

        public object? GetValue(string key)
        {
            if (!TryGetValue(key, out var value))
            {
                throw new ProviderForCOMException(ProviderHResult.InvalidArgument, "The given key was not present in the dictionary. [key=" + key + "]");
            }
            return value;
        }

        /// <summary>
        /// The removed value is discarded, and a missing key throws instead of returning false.
        /// </summary>
        public void Remove(string key)
        {
            if (!TryRemove(key, out _))
            {
                throw new ProviderForCOMException(ProviderHResult.InvalidArgument, "The given key was not present in the dictionary. [key=" + key + "]");
            }
        }
    }
}
