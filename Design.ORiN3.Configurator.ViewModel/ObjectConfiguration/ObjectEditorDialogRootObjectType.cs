namespace Design.ORiN3.Configurator.ViewModel.ObjectConfiguration
{
    /// <summary>
    /// Root of the value that the ORiN3 object editor dialog edits: a single value/object
    /// (<see cref="ValueCollection"/>, also called <see cref="Object"/>) or an array
    /// (<see cref="Collection"/>, also called <see cref="Array"/>).
    /// </summary>
    public enum ObjectEditorDialogRootObjectType
    {
        ValueCollection,
        Collection,
        Object = ValueCollection,
        Array = Collection,
    }
}
