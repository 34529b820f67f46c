/*
 * Handles an enum key whose value is a single nested record. Writing replaces the value with the
 * dictionary that SerializeCore builds from it. Reading gets a child setter for the key and hands
 * it, with the stored dictionary, to DeserializeCore. Both core methods are looked up by name and
 * closed over Type through reflection.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class ChildAttribute : PersistenceBaseAttribute
    {
        public Type Type { get; }

        public ChildAttribute(Type type)
        {
            Type = type;
        }

        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // The value is passed as the getter argument, so it must be an IDataGetter of Type.
            // Failures inside come back wrapped in TargetInvocationException.
            var mi = typeof(Serializer).GetMethod("SerializeCore", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(Type);
            var result = mi.Invoke(serializer, new object[] { value });

            dic.Add(key, result);
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            var getChildDataSetter = typeof(IDataSetter<T>).GetMethod("GetChildDataSetter").MakeGenericMethod(Type);
            var mi = typeof(Serializer).GetMethod("DeserializeCore", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(Type);

            // The child setter must be obtained first, because it is the target that every nested
            // value is written into.
            var childSetter = getChildDataSetter.Invoke(setter, new object[] { key });
            mi.Invoke(serializer, new object[] { childSetter, value });
        }
    }
}
