using System;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data
{
    /// <summary>
    /// Identifies the data a dock item shows: the data's type and its id. Two informations are
    /// equal when both match.
    /// </summary>
    public interface IDataIdInformation : IEquatable<IDataIdInformation>
    {
        Type Type { get; }

        Guid Id { get; }

        void SetDataIdType(Type type);

        void SetId(Guid id);
    }
}
