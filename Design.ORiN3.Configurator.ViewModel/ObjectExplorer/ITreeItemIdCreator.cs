using System;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// Creates tree node ids, new ones or ones for a given GUID.
    /// </summary>
    public interface ITreeItemIdCreator
    {
        ITreeItemId Create();

        ITreeItemId Create(Guid id);
    }
}
