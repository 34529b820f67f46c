/*
 * Reads the fields of one ORiN3 module for saving. The constructor captures an IORiN3ModuleData,
 * and Get maps each ORiN3ModuleElem to the matching value on it, returned as object.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

public class ORiN3ModuleElemGetter : Galvolix.CommonUtilities.IO.Persistence.IDataGetter<ORiN3ModuleElem>
{
    private readonly IORiN3ModuleData _orin3ModuleData;

    public ORiN3ModuleElemGetter(IORiN3ModuleData orin3ModuleData)
    {
        // Rejecting null here means Get never has to check the module.
        _orin3ModuleData = orin3ModuleData ?? throw new ArgumentNullException(nameof(orin3ModuleData));
    }

    public object Get(ORiN3ModuleElem dataType)
    {
        switch (dataType)
        {
            case ORiN3ModuleElem.Id:
                return _orin3ModuleData.Id;
            case ORiN3ModuleElem.Name:
                // Name and Comment are read through the IDisplayData interface rather than
                // directly from IORiN3ModuleData.
                return ((IDisplayData)_orin3ModuleData).Name;
            case ORiN3ModuleElem.IsEnabled:
                return _orin3ModuleData.IsEnabled;
            case ORiN3ModuleElem.Comment:
                return ((IDisplayData)_orin3ModuleData).Comment;
            case ORiN3ModuleElem.ORiN3ObjectName:
                return _orin3ModuleData.ORiN3ObjectName;
            case ORiN3ModuleElem.Type:
                return _orin3ModuleData.Type;
            case ORiN3ModuleElem.Option:
                return _orin3ModuleData.Option;
            case ORiN3ModuleElem.Tag:
                return _orin3ModuleData.Tag;
            default:
                // Any element without a case here throws, so a missing value is not written
                // silently.
                throw new ProjectDataSerializationException(nameof(ORiN3ModuleElemGetter) + $" does not support {dataType}.");
        }
    }
}
