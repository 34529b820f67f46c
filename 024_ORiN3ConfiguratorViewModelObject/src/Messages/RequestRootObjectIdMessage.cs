using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;

/// <summary>
/// Message to request the id of the root object.
/// </summary>
public class RequestRootObjectIdMessage :
    RequestMessage<IId<IORiN3RootObjectData>>
{
    /// <summary>
    /// The sender is passed along so a handler can tell which tree item is asking for the root id.
    /// </summary>
    public RequestRootObjectIdMessage(ITreeItemViewModel treeItem)
    {
        TreeItem = treeItem;
    }

    /// <summary>
    /// Get the TreeItemViewModel from which the request was sent.
    /// </summary>
    public ITreeItemViewModel TreeItem { get; }
}
