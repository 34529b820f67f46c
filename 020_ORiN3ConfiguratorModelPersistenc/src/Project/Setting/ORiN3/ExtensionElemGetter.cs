/*
 * Reads the key and value of an extension entry from the data object passed in and returns
 * whichever one the given element identifier asks for, boxed as object, so a serializer can write
 * it out.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ExtensionElemGetter : IDataGetter<ExtensionElem>
    {
        private readonly IORiN3RootObjectExtensionData _data;

        public ExtensionElemGetter(IORiN3RootObjectExtensionData data)
        {
            _data = data;
        }

        public object Get(ExtensionElem dataType)
        {
            // The value comes back unconverted; any identifier other than Key and Value stops
            // serialization with an exception naming this getter.
            return dataType switch
            {
                ExtensionElem.Key => _data.Key,
                ExtensionElem.Value => _data.Value,
                _ => throw new ProjectDataSerializationException($"{nameof(ExtensionElemGetter)} does not support {dataType}."),
            };
        }
    }
}
