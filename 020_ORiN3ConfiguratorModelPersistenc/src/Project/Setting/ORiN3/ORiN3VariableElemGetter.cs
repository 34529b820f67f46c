/*
 * Reads the fields of one ORiN3 variable's data for saving, the same way as the stream getter plus
 * a ValueType element. The constructor binds the data object, Get returns the property matching
 * each ORiN3VariableElem as object, and any other element raises
 * ProjectDataSerializationException.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Galvolix.CommonUtilities.IO.Persistence;
using System;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3VariableElemGetter
        : IDataGetter<ORiN3VariableElem>
    {
        private readonly IORiN3VariableData _orin3VariableData;
        public ORiN3VariableElemGetter(IORiN3VariableData orin3VariableData)
        {
            // Null is rejected at construction, so Get can dereference the data without checks.
            _orin3VariableData = orin3VariableData ?? throw new ArgumentNullException(nameof(orin3VariableData));
        }
        public object Get(ORiN3VariableElem dataType)
        {
            switch (dataType)
            {
                case ORiN3VariableElem.RequestId:
                    return _orin3VariableData.Id;
                case ORiN3VariableElem.Name:
                    return _orin3VariableData.Name;
                case ORiN3VariableElem.IsEnabled:
                    return _orin3VariableData.IsEnabled;
                case ORiN3VariableElem.Comment:
                    return _orin3VariableData.Comment;
                case ORiN3VariableElem.ORiN3ObjectName:
                    return _orin3VariableData.ORiN3ObjectName;
                case ORiN3VariableElem.Type:
                    return _orin3VariableData.Type;
                case ORiN3VariableElem.Option:
                    return _orin3VariableData.Option;
                // Returns the ORiN3VariableValueType enum itself, boxed; the matching setter reads
                // it back through ToInt, so the stored form has to convert to an integer.
                case ORiN3VariableElem.ValueType:
                    return _orin3VariableData.ValueType;
                case ORiN3VariableElem.Tag:
                    return _orin3VariableData.Tag;
                default:
                    throw new ProjectDataSerializationException($"{nameof(ORiN3VariableElemGetter)} does not support {dataType}.");
            }
        }
    }
}
