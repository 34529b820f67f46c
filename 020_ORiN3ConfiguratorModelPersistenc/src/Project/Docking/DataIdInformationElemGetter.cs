/*
 * Exposes a data-id entry for persistence: the entry's Guid as it is, and its Type reduced to a
 * string that names the type and its assembly by short name only. The string is built here rather
 * than taken from Type.AssemblyQualifiedName, which would also carry the version, culture and
 * public key token.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using System;
using System.Text;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking
{
    public class DataIdInformationElemGetter : IDataGetter<DataIdInformationElem>
    {
        private readonly IDataIdInformation _dataIdInformation;

        public DataIdInformationElemGetter(IDataIdInformation dataIdInformation)
        {
            _dataIdInformation = dataIdInformation ?? throw new ArgumentNullException(nameof(dataIdInformation));
        }

        public object Get(DataIdInformationElem dataType)
        {
            return dataType switch
            {
                DataIdInformationElem.Type => GetTypeName(_dataIdInformation.Type),
                DataIdInformationElem.Id => _dataIdInformation.Id,
                _ => throw new DataSerializationException($"{nameof(DataIdInformationElemGetter)} does not support {dataType}."),
            };
        }

        private static string GetTypeName(Type type)
        {
            // For a non-generic type, the result is "FullName, AssemblyName".
            if (!type.IsGenericType)
            {
                return type.FullName + ", " + type.Assembly.GetName().Name;
            }
            else
            {
                // Each generic argument becomes "[ArgFullName, ArgAssembly]", and the arguments
                // are joined by commas with no trailing one. For a type with two arguments, the
                // result reads "Ns.Name`2[[A.X, AsmA],[B.Y, AsmB]], Asm".
                var genericString = new StringBuilder();
                for (int i = 0; i < type.GenericTypeArguments.Length; i++)
                {
                    genericString.Append($"[{type.GenericTypeArguments[i].FullName}, {type.GenericTypeArguments[i].Assembly.GetName().Name}]");
                    if (i != type.GenericTypeArguments.Length - 1)
                    {
                        genericString.Append(',');
                    }
                }
                // The prefix is the declaring namespace plus the short name with its backtick arity,
                // not the assembly name.
                return $"{type.Namespace}.{type.Name}[{genericString}], {type.Assembly.GetName().Name}";
            }
        }
    }
}
