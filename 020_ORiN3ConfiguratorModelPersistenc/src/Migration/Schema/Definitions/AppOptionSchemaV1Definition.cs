/*
 * Defines how version 1 app option settings are created, read from JSON and written back, as a
 * schema entry that a versioned codec looks up by version number. CreateSettingModel returns an
 * empty V1 model, Deserialize fills its setter, and Serialize reads the values back through a
 * getter built over that same setter.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Models;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Definitions
{
    internal sealed class AppOptionSchemaV1Definition : SettingSchemaDefinition<IAppOptionSchemaModel>
    {
        #region Constructor

        public AppOptionSchemaV1Definition() : base() { }

        #endregion

        #region Public methods

        public override byte SchemaVersion => 1;

        public override IAppOptionSchemaModel CreateSettingModel() =>
            new AppOptionSchemaV1Model(new App.AppOption.V1.AppOptionElemSetter());

        /// <summary>
        /// Reads the version stored in the deserialized data information instead of the constant 1,
        /// so a file that declares another version can be caught after parsing.
        /// </summary>
        public override byte GetSchemaVersion(IAppOptionSchemaModel model) =>
            GetExpectedModel(model).Setter.DataInformationElemSetter.Version;

        public override void Deserialize(Serializer serializer, string json, IAppOptionSchemaModel model)
        {
            serializer.Deserialize<AppOptionElem>(json, GetExpectedModel(model).Setter, _formatter);
        }

        public override string Serialize(Serializer serializer, IAppOptionSchemaModel model)
        {
            return serializer.Serialize(
                SettingsMigrationDataGetterFactory.CreateAppOptionGetter(GetExpectedModel(model).Setter),
                _formatter);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Any model that is not the V1 type throws DataSerializationException, and the message
        /// names the runtime type.
        /// </summary>
        private static AppOptionSchemaV1Model GetExpectedModel(IAppOptionSchemaModel model) =>
            model as AppOptionSchemaV1Model
            ?? throw new DataSerializationException($"Unsupported app option schema model: {model.GetType().Name}");

        #endregion

        #region Private fields

        private static readonly IFormatter _formatter = new JsonFormatter();

        #endregion
    }
}
