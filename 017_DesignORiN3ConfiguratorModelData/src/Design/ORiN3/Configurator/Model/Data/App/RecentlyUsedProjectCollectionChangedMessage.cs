namespace Design.ORiN3.Configurator.Model.Data.App.AppState
{
    /// <summary>
    /// Sent when the recently used projects of the app state have changed.
    /// </summary>
    public class RecentlyUsedProjectCollectionChangedMessage
    {
    }
}
