/*
 * Reads the fields of one ORiN3 stream's data for saving. The constructor binds the data object,
 * and each Get call returns the single property that matches the requested ORiN3StreamElem, boxed
 * as object. An element with no matching case, including any enum member added later, raises
 * ProjectDataSerializationException.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Galvolix.CommonUtilities.IO.Persistence;
using System;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3StreamElemGetter
        : IDataGetter<ORiN3StreamElem>
    {
        private readonly IORiN3StreamData _orin3StreamData;
        public ORiN3StreamElemGetter(IORiN3StreamData orin3StreamData)
        {
            // Rejecting null at construction means Get never has to check the data object.
            _orin3StreamData = orin3StreamData ?? throw new ArgumentNullException(nameof(orin3StreamData));
        }
        public object Get(ORiN3StreamElem dataType)
        {
            switch (dataType)
            {
                // The stored element is named RequestId but reads the data's Id.
                case ORiN3StreamElem.RequestId:
                    return _orin3StreamData.Id;
                case ORiN3StreamElem.Name:
                    return _orin3StreamData.Name;
                case ORiN3StreamElem.IsEnabled:
                    return _orin3StreamData.IsEnabled;
                case ORiN3StreamElem.Comment:
                    return _orin3StreamData.Comment;
                case ORiN3StreamElem.ORiN3ObjectName:
                    return _orin3StreamData.ORiN3ObjectName;
                case ORiN3StreamElem.Type:
                    return _orin3StreamData.Type;
                case ORiN3StreamElem.Option:
                    return _orin3StreamData.Option;
                case ORiN3StreamElem.Tag:
                    return _orin3StreamData.Tag;
                default:
                    throw new ProjectDataSerializationException($"{nameof(ORiN3StreamElemGetter)} does not support {dataType}.");
            }
        }
    }
}
