/*
 * Exposes the stored settings of an ORiN3 event to a serializer. Each element identifier maps to
 * one property of the event data passed to the constructor, and that property's value is returned
 * boxed as object. It covers the same eight identifiers as the controller getter. An unmapped
 * identifier raises a project serialization exception that names this getter.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3EventElemGetter : IDataGetter<ORiN3EventElem>
    {
        private readonly IORiN3EventData _orin3EventData;

        public ORiN3EventElemGetter(IORiN3EventData orin3EventData)
        {
            // A null data object fails here at construction rather than on the first Get.
            _orin3EventData = orin3EventData ?? throw new ArgumentNullException(nameof(orin3EventData));
        }

        public object Get(ORiN3EventElem dataType)
        {
            return dataType switch
            {
                ORiN3EventElem.Id => _orin3EventData.Id,
                ORiN3EventElem.Name => _orin3EventData.Name,
                ORiN3EventElem.IsEnabled => _orin3EventData.IsEnabled,
                ORiN3EventElem.Comment => _orin3EventData.Comment,
                ORiN3EventElem.ORiN3ObjectName => _orin3EventData.ORiN3ObjectName,
                ORiN3EventElem.Type => _orin3EventData.Type,
                ORiN3EventElem.Option => _orin3EventData.Option,
                ORiN3EventElem.Tag => _orin3EventData.Tag,
                _ => throw new ProjectDataSerializationException($"{nameof(ORiN3EventElemGetter)} does not support {dataType}."),
            };
        }
    }
}
