namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts
{
    /// <summary>
    /// All settings of one minor version of the application, as one unit to load, migrate and write.
    /// </summary>
    public interface IAppVersionBundle
    {
    }
}
