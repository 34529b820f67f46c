namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Marker of every data kind that an <see cref="IId{T}"/> can identify.
    /// </summary>
    public interface IData
    {
    }
}
