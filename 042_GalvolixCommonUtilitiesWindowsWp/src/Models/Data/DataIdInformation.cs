/*
 * Pairs a Type with a Guid to identify a piece of data. Both can be replaced after construction,
 * and equality needs the same runtime class plus matching Type and Id.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class DataIdInformation : IDataIdInformation
    {
        public DataIdInformation(Type type, Guid id)
        {
            Type = type;
            Id = id;
        }

        public Type Type { get; private set; }

        public Guid Id { get; private set; }

        public void SetDataIdType(Type type)
        {
            Type = type;
        }

        public void SetId(Guid id)
        {
            Id = id;
        }

        public bool Equals(IDataIdInformation? other)
        {
            if (other is null)
            {
                return false;
            }

            // Runtime classes are compared, so another IDataIdInformation implementation never
            // equals this one, even with the same Type and Id.
            if (GetType() != other.GetType())
            {
                return false;
            }
            return Type == other.Type && Id == other.Id;
        }
    }
}
