/*
 * Supplies the values written out for the ORiN3 objects tree, read from the ORiN3 objects held by
 * the project vault. The information element is built from the vault's creation time. The tree
 * element is an array with one item getter per child object, and any element kind not listed is
 * rejected with ProjectDataSerializationException.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

/// <summary>
/// <see cref="ORiN3ObjectsTreeElem"/>の情報を取得できます。
/// </summary>
public class ORiN3ObjectsTreeElemGetter : Galvolix.CommonUtilities.IO.Persistence.IDataGetter<ORiN3ObjectsTreeElem>
{
    /// <summary>
    /// The vault is queried again on each Get call, so every call reads the vault's current
    /// objects.
    /// </summary>
    private IProjectsVault projectsVault;

    public ORiN3ObjectsTreeElemGetter(IProjectsVault projectsVault)
    {
        this.projectsVault = projectsVault;
    }

    public object? Get(ORiN3ObjectsTreeElem dataType)
    {
        var objectsVault = projectsVault.GetORiN3Objects();
        switch (dataType)
        {
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTreeInformation:
                // The information element is stamped with the vault's CreatedDateTime and labelled
                // with the name ORiN3ObjectsTreeElem.
                return new DataInformationElemGetter(objectsVault.CreatedDateTime, nameof(ORiN3ObjectsTreeElem));
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTree:
                // ToArray runs the projection at once, so a child that is not IORiN3Data throws
                // here, before anything is returned. Each item is keyed by its Id string and given
                // ORiN3ObjectType.RemoteEngine.
                return objectsVault.GetChildren().Select(it =>
                {
                    if (it is IORiN3Data r)
                    {
                        return new ORiN3ObjectsTreeItemElemGetter(r, r.Id.ToString(), ORiN3ObjectType.RemoteEngine);
                    }
                    // The message names the requested element kind, ORiN3ObjectsTree, and not the
                    // type of the child that failed the check.
                    throw new ProjectDataSerializationException($"{nameof(ORiN3ObjectsTreeElemGetter)} does not support {dataType}.");
                }).ToArray();
            default:
                throw new ProjectDataSerializationException($"{nameof(ORiN3ObjectsTreeElemGetter)} does not support {dataType}.");
        }
    }
}
