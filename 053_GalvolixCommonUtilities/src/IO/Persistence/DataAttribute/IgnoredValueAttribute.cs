/*
 * Marks an enum key that is neither written nor read. Both overrides do nothing, and Serializer
 * skips such keys before calling any attribute method.
 */
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class IgnoredValueAttribute : PersistenceBaseAttribute
    {
        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
        }

        public override void ValueToSetter<T>(Serializer e, IDataSetter<T> setter, T key, object value)
        {
        }
    }
}
