namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts
{
    /// <summary>
    /// The app option file in one of its schema versions.
    /// </summary>
    internal interface IAppOptionSchemaModel : IVersionedSettingModel
    {
    }

    /// <summary>
    /// The app state file in one of its schema versions.
    /// </summary>
    internal interface IAppStateSchemaModel : IVersionedSettingModel
    {
    }
}
