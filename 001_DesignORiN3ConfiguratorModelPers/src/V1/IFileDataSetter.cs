/*
 * Adds the data information setter to an IDataSetter, as IFileReader's hash-comparison read
 * requires.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    public interface IFileDataSetter<T> : IDataSetter<T>
    {
        IDataInformationElemSetter DataInformationElemSetter { get; }
    }
}
