/*
 * Supplies the environment settings for serialization: only the language element is answered,
 * returned as-is from the wrapped data, and any other element raises a serialization error.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System;
namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class EnvironmentDataElemGetter : IDataGetter<EnvironmentElem>
    {
        private readonly IEnvironmentData _environmentData;

        public EnvironmentDataElemGetter(IEnvironmentData environmentData)
        {
            // A null source is rejected here, so Get never has to check for it.
            _environmentData = environmentData ?? throw new ArgumentNullException(nameof(environmentData));
        }

        public object Get(EnvironmentElem dataType)
        {
            return dataType switch
            {
                EnvironmentElem.Language => _environmentData.Language,
                _ => throw new DataSerializationException($"{nameof(EnvironmentDataElemGetter)} does not support {dataType}.")
            };
        }
    }
}
