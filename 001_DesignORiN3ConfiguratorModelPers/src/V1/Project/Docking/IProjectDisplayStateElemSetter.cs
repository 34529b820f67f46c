/*
 * Exposes one nested setter per dock item state, alongside the data information setter it inherits
 * from IFileDataSetter.
 */
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IProjectDisplayStateElemSetter : IFileDataSetter<ProjectDisplayStateElem>
    {
        IList<IDockStateElemSetter> DockItemStateElemSetters { get; }
    }
}
