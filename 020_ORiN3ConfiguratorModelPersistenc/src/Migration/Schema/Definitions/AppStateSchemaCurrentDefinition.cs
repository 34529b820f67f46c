/*
 * Defines the current (version 2) app state schema. It creates an empty model around the current
 * setter, fills it from JSON, and writes it back through a getter built over the same setter.
 * Callers pass the model from CreateSettingModel to Deserialize or Serialize, and other model
 * types are rejected.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Models;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Definitions
{
    internal sealed class AppStateSchemaCurrentDefinition : SettingSchemaDefinition<IAppStateSchemaModel>
    {
        #region Constructor

        public AppStateSchemaCurrentDefinition() : base() { }

        #endregion

        #region Public methods

        public override byte SchemaVersion => 2;

        public override IAppStateSchemaModel CreateSettingModel() =>
            new AppStateSchemaCurrentModel(new App.AppState.AppStateElemSetter());

        /// <summary>
        /// Returns the model's constant 2, not a version read from the JSON, so a version check
        /// after deserializing compares against that constant.
        /// </summary>
        public override byte GetSchemaVersion(IAppStateSchemaModel model) =>
            GetExpectedModel(model).SchemaVersion;

        public override void Deserialize(Serializer serializer, string json, IAppStateSchemaModel model)
        {
            serializer.Deserialize<AppStateElem>(json, GetExpectedModel(model).Setter, _formatter);
        }

        public override string Serialize(Serializer serializer, IAppStateSchemaModel model)
        {
            return serializer.Serialize(
                SettingsMigrationDataGetterFactory.CreateAppStateCurrentGetter(GetExpectedModel(model).Setter),
                _formatter);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Throws DataSerializationException, naming the runtime type, when the model is not the
        /// current one.
        /// </summary>
        private static AppStateSchemaCurrentModel GetExpectedModel(IAppStateSchemaModel model) =>
            model as AppStateSchemaCurrentModel
            ?? throw new DataSerializationException($"Unsupported app state schema model: {model.GetType().Name}");

        #endregion

        #region Private fields

        /// <summary>
        /// One JSON formatter is shared by every instance of this definition.
        /// </summary>
        private static readonly IFormatter _formatter = new JsonFormatter();

        #endregion
    }
}
