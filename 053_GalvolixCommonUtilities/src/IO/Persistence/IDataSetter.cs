using System;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    /// <summary>
    /// Takes the values the Serializer reads for each element of the enum <typeparamref name="T"/>.
    /// </summary>
    public interface IDataSetter<T>
    {
        /// <summary>
        /// Stores the value read for dataType.
        /// </summary>
        void Set(T dataType, object value);

        /// <summary>
        /// Called for an element that the data does not hold (and that is not Required).
        /// </summary>
        void SetDefault(T dataType);

        /// <summary>
        /// Gives the setter that takes the child data of parentEnumElement (ChildAttribute), or of
        /// one item of it (ArrayChildrenAttribute: called once per item).
        /// </summary>
        IDataSetter<S> GetChildDataSetter<S>(T parentEnumElement);
    }
}
