namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// A difference key that can be changed (Update) and whose current state can be taken as the saved state (Record).
    /// </summary>
    public interface IDiffKeyDataUpdatable : IDiffKeyData
    {
        void Update();

        void Record();
    }
}
