/*
 * Exposes the eight stored fields of an ORiN3 controller to a serializer: each element identifier
 * maps to one property of the data object passed in, and that property's value is returned boxed
 * as object. The data object is required at construction, so Get never reads through a null
 * reference. An identifier with no mapping raises a project serialization exception.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3ControllerElemGetter : IDataGetter<ORiN3ControllerElem>
    {
        private readonly IORiN3ControllerData _orin3ControllerData;

        public ORiN3ControllerElemGetter(IORiN3ControllerData orin3ControllerData)
        {
            _orin3ControllerData = orin3ControllerData ?? throw new ArgumentNullException(nameof(orin3ControllerData));
        }

        public object Get(ORiN3ControllerElem dataType)
        {
            // Keep these arms in step with ORiN3ControllerElemSetter.Set, which reads the same
            // eight identifiers back. An identifier added to the enum but not here fails only when
            // serialization reaches it.
            return dataType switch
            {
                ORiN3ControllerElem.Id => _orin3ControllerData.Id,
                ORiN3ControllerElem.Name => _orin3ControllerData.Name,
                ORiN3ControllerElem.IsEnabled => _orin3ControllerData.IsEnabled,
                ORiN3ControllerElem.Comment => _orin3ControllerData.Comment,
                ORiN3ControllerElem.ORiN3ObjectName => _orin3ControllerData.ORiN3ObjectName,
                ORiN3ControllerElem.Type => _orin3ControllerData.Type,
                ORiN3ControllerElem.Option => _orin3ControllerData.Option,
                ORiN3ControllerElem.Tag => _orin3ControllerData.Tag,
                _ => throw new ProjectDataSerializationException($"{nameof(ORiN3ControllerElemGetter)} does not support {dataType}."),
            };
        }
    }
}
