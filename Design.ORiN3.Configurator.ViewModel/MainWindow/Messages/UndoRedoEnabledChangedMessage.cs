namespace Design.ORiN3.Configurator.ViewModel.MainWindow.Messages
{
    /// <summary>
    /// Sent by a panel when what it can undo or redo changed; <see cref="Name"/> is the panel's undo key.
    /// </summary>
    public class UndoRedoEnabledChangedMessage<T>
    {
        public UndoRedoEnabledChangedMessage(T name, bool canUndo, bool canRedo)
        {
            Name = name;
            CanUndo = canUndo;
            CanRedo = canRedo;
        }

        public T Name { get; }

        public bool CanUndo { get; }

        public bool CanRedo { get; }
    }
}
