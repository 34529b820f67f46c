namespace Galvolix.CommonUtilities.IO.Persistence
{
    /// <summary>
    /// Turns the dictionaries the Serializer builds into text and back (for example JSON).
    /// </summary>
    public interface IFormatter
    {
        string Serialize<T>(T data);

        T Deserialize<T>(string data);
    }
}
