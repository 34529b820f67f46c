namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// The point an offset given to <see cref="IFile.SeekAsync"/> counts from.
    /// </summary>
    public enum ORiN3FileSeekOrigin
    {
        Begin,
        Current,
        End,
    }
}
