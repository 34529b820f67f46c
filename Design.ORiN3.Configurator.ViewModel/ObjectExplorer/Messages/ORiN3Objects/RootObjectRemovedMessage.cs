using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects
{
    /// <summary>
    /// Sent by the object explorer after the user removed a root object (provider) from the project.
    /// </summary>
    public class RootObjectRemovedMessage
    {
        public RootObjectRemovedMessage(IId<IORiN3RootObjectData> id)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
