/*
 * Defines the version 1 app state schema, pairing the V1 setter with JSON reading and writing so a
 * codec can load older state files. A model made by CreateSettingModel is filled by Deserialize
 * and written by Serialize through a V1 getter over the same setter.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Models;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Definitions
{
    internal sealed class AppStateSchemaV1Definition : SettingSchemaDefinition<IAppStateSchemaModel>
    {
        #region Constructor

        public AppStateSchemaV1Definition() : base() { }

        #endregion

        #region Public methods

        public override byte SchemaVersion => 1;

        public override IAppStateSchemaModel CreateSettingModel() =>
            new AppStateSchemaV1Model(new App.AppState.V1.AppStateElemSetter());

        /// <summary>
        /// Takes the version from the parsed data information block, so after Deserialize it
        /// reflects what the file held, not the constant 1.
        /// </summary>
        public override byte GetSchemaVersion(IAppStateSchemaModel model) =>
            GetExpectedModel(model).Setter.DataInformationElemSetter.Version;

        public override void Deserialize(Serializer serializer, string json, IAppStateSchemaModel model)
        {
            serializer.Deserialize<AppStateElem>(json, GetExpectedModel(model).Setter, _formatter);
        }

        public override string Serialize(Serializer serializer, IAppStateSchemaModel model)
        {
            return serializer.Serialize(
                SettingsMigrationDataGetterFactory.CreateAppStateV1Getter(GetExpectedModel(model).Setter),
                _formatter);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rejects models of other types, such as the current state model, with
        /// DataSerializationException.
        /// </summary>
        private static AppStateSchemaV1Model GetExpectedModel(IAppStateSchemaModel model) =>
            model as AppStateSchemaV1Model
            ?? throw new DataSerializationException($"Unsupported app state schema model: {model.GetType().Name}");

        #endregion

        #region Private fields

        /// <summary>
        /// A single static JSON formatter serves every call.
        /// </summary>
        private static readonly IFormatter _formatter = new JsonFormatter();

        #endregion
    }
}
