/*
 * Handles an enum key whose value is a sequence of nested records. On write, each array element
 * becomes its own dictionary through the serializer's internal SerializeCore, and the results are
 * stored as an object array. On read, each list entry is passed to DeserializeCore together with a
 * child setter for the same key. Both directions find the generic core method by name through
 * reflection and close it over Type at call time.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class ArrayChildrenAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// This is the key enum of each nested record. It must meet the struct, Enum constraint of
        /// the core methods, or MakeGenericMethod throws.
        /// </summary>
        public Type Type { get; }

        public ArrayChildrenAttribute(Type type)
        {
            Type = type;
        }

        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Any exception thrown inside the invoked core method reaches the caller wrapped in
            // TargetInvocationException.
            var mi = typeof(Serializer).GetMethod("SerializeCore", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(Type);
            // A value that is not an array throws InvalidCastException here. Each element is
            // passed in as the getter argument, so it must be an IDataGetter of Type for the
            // invoke to bind.
            var arr = (Array)value;

            var result = new object[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                result[i] = mi.Invoke(serializer, new object[] { arr.GetValue(i) });
            }
            dic.Add(key, result);
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            var childSetter = typeof(IDataSetter<T>).GetMethod("GetChildDataSetter").MakeGenericMethod(Type);
            var mi = typeof(Serializer).GetMethod("DeserializeCore", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(Type);


            // Each entry is handed to DeserializeCore as its data argument, so it must be an
            // IDictionary keyed by Type.
            var arr = (IList)value;

            // A child setter is requested for the same key on every pass, so a three-entry list
            // makes three GetChildDataSetter calls. An empty list calls nothing for this key.
            for (int i = 0; i < arr.Count; i++)
            {
                var childSetterValue = childSetter.Invoke(setter, new object[] { key });
                mi.Invoke(serializer, new object[] { childSetterValue, arr[i] });
            }
        }
    }
}
