using System;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    /// <summary>
    /// Gives the Serializer the value of each element of the enum <typeparamref name="T"/>.
    /// A value of an element marked with ChildAttribute is an <see cref="IDataGetter{T}"/> of the
    /// child enum; one marked with ArrayChildrenAttribute is an array of them.
    /// </summary>
    public interface IDataGetter<T> where T : struct, Enum
    {
        object Get(T dataType);
    }
}
