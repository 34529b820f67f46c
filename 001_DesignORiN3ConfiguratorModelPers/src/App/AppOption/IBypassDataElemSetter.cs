/*
 * Exposes the Address read for one proxy bypass entry.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IBypassDataElemSetter : IDataSetter<BypassElem>
    {
        string Address { get; }
    }
}
