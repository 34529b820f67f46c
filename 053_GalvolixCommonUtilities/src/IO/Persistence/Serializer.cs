using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    /// <summary>
    /// Walks every member of the key enum T; each member's attribute decides how its value is
    /// written and read.
    /// </summary>
    public class Serializer
    {
        [DebuggerStepThrough]
        public Serializer()
        {
        }

        /// <summary>
        /// Serialize data and create the text.
        /// </summary>
        public string Serialize<T>(IDataGetter<T> dataGetter, IFormatter formatter) where T : struct, Enum
        {
            var dic = SerializeCore(dataGetter);

            return formatter.Serialize(dic);
        }

        /// <summary>
        /// Serialize data and create the dictionary.
        /// </summary>
        internal IDictionary<T, object> SerializeCore<T>(IDataGetter<T> getter) where T : struct, Enum
        {
            var data = new Dictionary<T, object>();
            // A value with several names (aliases) is one element, handled once.
            var handled = new HashSet<T>();

            foreach (T elem in Enum.GetValues(typeof(T)))
            {
                if (!handled.Add(elem))
                {
                    continue;
                }

                // If the element has an attribute "IgnoredValueAttribute", it is not serialized.
                if (elem.HasAttribute<IgnoredValueAttribute>())
                {
                    continue;
                }

                // The value is fetched before the attribute check, so a member without an
                // attribute is still read once before the exception.
                var value = getter.Get(elem);

                // All elements must have an attribue that is a child of "PersistenceBaseAttribute".
                if (elem.HasAttribute<PersistenceBaseAttribute>())
                {
                    elem.GetAttribute<PersistenceBaseAttribute>().ObjectDataToDic(this, data, elem, value);
                }
                else
                {
                    throw new InvalidOperationException($"All elements of Enum must have attributes derived from PersistenceBaseAttribute. [elem={elem}]");
                }
            }

            return data;
        }

        /// <summary>
        /// Deserialize data from the text.
        /// </summary>
        public void Deserialize<T>(string text, IDataSetter<T> setter, IFormatter serializer) where T : struct, Enum
        {
            var data = serializer.Deserialize<IDictionary<T, object>>(text);

            DeserializeCore(setter, data);
        }

        /// <summary>
        /// Deserialize data from dictionary.
        /// </summary>
        internal void DeserializeCore<T>(IDataSetter<T> setter, IDictionary<T, object> data) where T : struct, Enum
        {
            var handled = new HashSet<T>();
            // Enum.GetValues also lists aliases; the set makes each value handled once.
            foreach (T elem in Enum.GetValues(typeof(T)))
            {
                if (!handled.Add(elem))
                {
                    continue;
                }

                // If the element has an attribute "IgnoredValueAttribute", it is not deserialized.
                if (elem.HasAttribute<IgnoredValueAttribute>())
                {
                    continue;
                }

                object value;
                try
                {
                    // A key present with a null value reaches ValueToSetter, which throws; only a
                    // missing key falls back to the default.
                    value = data[elem];
                }
                catch (KeyNotFoundException)
                {
                    // If the element has attribute "RequiredAttribute" but the element wasn't found, it is failed deserialization.
                    if (elem.HasAttribute<System.ComponentModel.DataAnnotations.RequiredAttribute>())
                    {
                        // RequiredAttribute here is the DataAnnotations one, read from the enum
                        // member.
                        throw new InvalidOperationException($"Required element not found. [elem={elem}]");
                    }

                    // If the element doesn't have attribute "RequiredAttribute" but the element wasn't found, set the default value.
                    elem.GetAttribute<PersistenceBaseAttribute>().DefaultValueToSetter(this, setter, elem);
                    continue;
                }

                // All elements must have an attribue that is a child of "PersistenceBaseAttribute".
                if (elem.HasAttribute<PersistenceBaseAttribute>())
                {
                    elem.GetAttribute<PersistenceBaseAttribute>().ValueToSetter(this, setter, elem, value);
                }
                else
                {
                    throw new InvalidOperationException($"All elements of Enum must have attributes derived from PersistenceBaseAttribute. [elem={elem}]");
                }
            }
        }
    }
}
