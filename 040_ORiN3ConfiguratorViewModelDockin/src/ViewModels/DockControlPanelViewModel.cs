/*
 * Extends the library's docking panel view model for the configurator. The constructor binds four
 * panel view models to Prism regions and registers messenger handlers that rebuild, reset, show or
 * hide the dock states held by the base class's Service. Many handlers end by sending
 * DockingUpdateRequestMessage, whose handler reloads dock states from the services manager and
 * applies the current project. The four region panels are skipped wherever dock states are
 * re-added. ShowDialogMessage and CloseDialogMessage come in pairs: the first unloads the docking
 * service and sets _isNowShowDialog, and the second reloads it and clears the flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Messages;
using DevZest.Windows.Docking;
using Design.ORiN3.Configurator.Model.Data.Project.Setting;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Project.Messages;
using Design.ORiN3.Configurator.Resources;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Design.ORiN3.Configurator.ViewModel.Docking.Messages;
using Design.ORiN3.Configurator.ViewModel.MainWindow.Messages;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.Home.Messages;
using ORiN3.Configurator.ViewModel.Home.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.Messages;
using Prism.Regions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.Docking.ViewModels;

/// <summary>
/// Defines the <see cref="DockControlPanelViewModel" />.
/// </summary>
public partial class DockControlPanelViewModel : Galvolix.CommonUtilities.Windows.Docking.ViewModels.DockControlPanelViewModel
{
    /// <summary>
    /// Defines the _projectDisplayStateBuilder.
    /// </summary>
    private readonly IProjectDisplayStateBuilder _projectDisplayStateBuilder;

    /// <summary>
    /// Defines the _messenger.
    /// </summary>
    private readonly IMessenger _messenger;
    /// <summary>
    /// Defines the _regionManager.
    /// </summary>
    private readonly IRegionManager _regionManager;

    /// <summary>
    /// Defines the _isNowShowDialog.
    /// </summary>
    private bool _isNowShowDialog;

    /// <summary>
    /// Initializes a new instance of the <see cref="DockControlPanelViewModel"/> class.
    /// </summary>
    /// <param name="projectDisplayStateBuilder">The projectDisplayStateBuilder<see cref="IProjectDisplayStateBuilder"/>.</param>
    /// <param name="messenger">The messenger<see cref="IMessenger"/>.</param>
    /// <param name="regionManager">The regionManager<see cref="IRegionManager"/>.</param>
    public DockControlPanelViewModel(
        IProjectDisplayStateBuilder projectDisplayStateBuilder
        ,IMessenger messenger
        ,IRegionManager regionManager
        )
        : base(
            Ioc.Default.GetService<IDockingService>()
          , messenger)
    {
        // These fields are stored before any handler is registered, because the handlers below
        // read them after construction.
        _projectDisplayStateBuilder = projectDisplayStateBuilder;
        _regionManager = regionManager;

        _messenger = messenger;

        // Prism fills each named region with its view model type when the region is created. These
        // four types are also the ones the handlers below skip when they re-add dock-position
        // states.
        regionManager.RegisterViewWithRegion(Region.HOME_PANEL, typeof(HomePanelViewModel));
        regionManager.RegisterViewWithRegion(Region.OBJECT_EXPLORER_PANEL, typeof(ObjectExplorerPanelViewModel));
        regionManager.RegisterViewWithRegion(Region.OBJECT_EDITOR_PANEL, typeof(ObjectEditorPanelViewModel));
        regionManager.RegisterViewWithRegion(Region.CONFIGURATOR_LOG_PANEL, typeof(EngineLogPanelViewModel));

        // Rebuilds Service.DockState from the services manager and returns at once when no manager
        // is registered. For each service whose DockStates is non-null, the service state is
        // cleared and then refilled. With two such services, only the second one's states remain.
        _messenger.Register<DockingUpdateRequestMessage>(this, (recipient, message) =>
        {
            IServicesManager services = null;
            services = Ioc.Default.GetService<IServicesManager>();

            if (services == null) { return; }

            foreach (var item in services?.Services?.Values.Select(x => x.DockStates))
            {
                if (item == null) { continue; }
                System.Diagnostics.Debug.WriteLine(".currectproject-li _messenger.Register");
                Service.ClearDockState();
                Service.DockState.Clear();
                foreach (var state in item)
                {
                    Service.DockState.Add(state);
                }
            }

            // SetProject runs only after the dock states are in place, and it is skipped when no
            // project is current.
            if (services.CurrentProject != null)
            {
                SetProject(services.CurrentProject);
            }

        });

        // Does nothing while NotifyOnDockStateChanged is false. Otherwise it removes menu items
        // from all regions and rebuilds the dynamic menu and session items. It then re-adds the
        // states of the non-region panels and adopts the dock-state list that the message carries
        // for this service.
        _messenger.Register<ProjectDisplayStateChangedMessage>(this, (recipient, message) =>
        {
            System.Diagnostics.Debug.WriteLine(".currectproject-li _messenger.Register<ProjectDisplayState...>");
            if (Service.NotifyOnDockStateChanged == false) { return; }

            _regionManager.RemoveItemAllRegion<DevXMenuItemData>();

            // Gives the default caption collection view an ascending sort on Caption. The count
            // check adds this sort only when no sort description exists, so repeated messages do
            // not stack duplicate descriptions; the same block appears in two other handlers.
            System.ComponentModel.ICollectionView collection = WpfCaptionItemsControl.CreateDefaultCollectionView();
            if (collection.SortDescriptions.Count == 0)
            {
                collection.SortDescriptions.Add(new System.ComponentModel.SortDescription() { PropertyName = "Caption", Direction = ListSortDirection.Ascending });
            }


            Service.CreateDynamicMenulItemsAndSessionItems();

            // Skips the four panels registered with regions. Every other dock-position state is
            // re-added through AddDockPositionDockState with its own reference ids.
            foreach (var item in Service.DockState.Where(x => x is DockPositionDockState))
            {
                if (item.ItemType == typeof(ORiN3.Configurator.ViewModel.Home.ViewModels.HomePanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ObjectExplorerPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.ObjectEditorPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.EngineLogPanelViewModel)
                    ) { continue; }

                AddDockPositionDockState(item.ItemType, item.ReferenceDataIds);

            }


            // Only entries whose key equals Service.DockState.Service are used, and null values
            // are skipped. If several entries match, the last one assigned is the one kept; ToList
            // stores a new list, not the message's sequence.
            foreach (var item in message.Values.Where(x => x.Key == Service.DockState.Service).Select(x => x.Value))
            {
                if (item == null) { continue; }
                Service.DockState = item.ToList();
            }

            Project? inProject = null;
            // When no anchorable items are shown, the new-project data is read and a reset is
            // requested with the current dock states. Otherwise, if a project is current, every
            // item value that is a CurrentProjectIsEnabledPropertyData receives that project.
            if (Service.AnchorableItemsSource.Count() <= 0)
            {
                System.Diagnostics.Debug.WriteLine(".currectproject-li.Count() <= 0");
                inProject = Ioc.Default.GetService<IServicesManager>().NewProject.NewCreateProjectData;

                _messenger.Send(new ResetDisplayRequestMessage(Service.DockState));
            }
            else
            {
                inProject = Ioc.Default.GetService<IServicesManager>().CurrentProject;
                if (inProject != null)
                {
                    System.Diagnostics.Debug.WriteLine(".currectproject-li");
                    foreach (var item in Service.ItemsSource)
                    {
                        if (item.Value is CurrentProjectIsEnabledPropertyData currentProject)
                        {
                            currentProject.EnabledCurrentProject = inProject;

                        }
                    }
                }

            }

            // The reset request, if any, is sent before this update request. Both lead to the
            // update handler above.
            _messenger.Send(new DockingUpdateRequestMessage());
        });

        // Acts only on the first dock-position state whose item type equals the requested type,
        // because return stops the loop. Its reference ids are copied into ReferenceDataIds before
        // ShowItem is called.
        _messenger.Register<DockItemShowRequestMessage>(this, (recipient, message) =>
        {
            foreach (var item in Service.DockState.Where(x => x is DockPositionDockState))
            {
                if (item.ItemType.Equals(message.ShowModelType))
                {
                    ReferenceDataIds = item.ReferenceDataIds.ToList();
                    Service.ShowItem(item.ItemType);
                    return;
                }
            }
        });

        // Hides only the matching states marked CanCloseButNotShown. A state with another show
        // method, such as the CloseAndShown panels of the default layout, stays visible.
        _messenger.Register<DockItemCloseRequestMessage>(this, (recipient, message) =>
        {
            foreach (var item in Service.DockState.Where(x => x is DockPositionDockState))
            {
                if (item.ItemType == (message.CloseModelType))
                {
                    if (item.DockItemShowMethodType == Galvolix.CommonUtilities.Windows.Docking.Models.Types.DockItemShowMethodType.CanCloseButNotShown)
                    {
                        Service.HideItem(item.ItemType);
                    }
                }
            }
        });

        // The non-region panels are re-added even when notifications are off. Only the layout
        // rebuild further down depends on NotifyOnDockStateChanged.
        _messenger.Register<ResetDisplayRequestMessage>(this, (recipient, message) =>
        {
            System.Diagnostics.Debug.WriteLine(".currectproject-li _messenger.Register<ResetDisplayRequestMessage>");
            System.ComponentModel.ICollectionView collection = WpfCaptionItemsControl.CreateDefaultCollectionView();
            if (collection.SortDescriptions.Count == 0)
            {
                collection.SortDescriptions.Add(new System.ComponentModel.SortDescription() { PropertyName = "Caption", Direction = ListSortDirection.Ascending });
            }
            _regionManager.RemoveItemAllRegion<DevXMenuItemData>();

            foreach (var item in Service.DockState.Where(x => x is DockPositionDockState))
            {
                if (item.ItemType == typeof(ORiN3.Configurator.ViewModel.Home.ViewModels.HomePanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ObjectExplorerPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.ObjectEditorPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.EngineLogPanelViewModel))
                {
                    continue;
                }

                AddDockPositionDockState(item.ItemType, item.ReferenceDataIds);
            }

            if (Service.NotifyOnDockStateChanged == false) { return; }
            // After this clear, each message dock state whose item type is listed in
            // ShowedModelTypes gets its own layout reset. Types not in that list are not re-shown,
            // but they are still kept by the assignment after the loop.
            Service.DockState.Clear();

            foreach (var item in message.DockStates.Where(x => message.ShowedModelTypes.Contains(x.ItemType)))
            {
                if (item == null) { continue; }

                // The steps for each item run in this order: set the caption, null DockState,
                // rebuild the menus, hide the item, reset the layout, show the item. The
                // select-add requests for its shown data are sent only after it is shown again.
                Service.Caption = "MDI_RestoreLayout";
                Service.DockState = null;
                Service.CreateDynamicMenulItemsAndSessionItems();
                Service.HideItem(item.ItemType);

                Service.ResetLayout();

                Service.ShowItem(item.ItemType);

                foreach (var st in item.ShowedModelData)
                {
                    _messenger.Send<ShowedItemSelectAddRequestMessage>(new ShowedItemSelectAddRequestMessage(st, item.ItemType));
                }
            }
            // Replaces the dock state with a copy of the whole message list, not just the shown
            // types, before requesting an update.
            Service.DockState = message.DockStates.ToList();

            _messenger.Send(new DockingUpdateRequestMessage());
        });

        // For each non-region panel, re-adds its dock-position state and then removes its model
        // type. The handler then requests a docking update.
        _messenger.Register<DockStatesClearedMessage>(this, (recipient, Message) =>
        {
            foreach (var item in Service.DockState.Where(x => x is DockPositionDockState))
            {
                if (item.ItemType == typeof(ORiN3.Configurator.ViewModel.Home.ViewModels.HomePanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ObjectExplorerPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.ObjectEditorPanelViewModel) ||
                    item.ItemType == typeof(ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.EngineLogPanelViewModel)
                    )
                {
                    continue;
                }

                AddDockPositionDockState(item.ItemType, item.ReferenceDataIds);
                RemoveModelType(item.ItemType);
            }

            _messenger.Send(new DockingUpdateRequestMessage());
        });

        // The service dock state is cleared first, so if no entry matches message.Name, the list
        // stays empty. When nothing matches, FirstOrDefault returns a default pair whose null
        // Value ends the handler; otherwise InternalDockState gets a copy of the matching list.
        _messenger.Register<UndoRedoEnabledChangedMessage<string>>(this, (recipient, message) =>
        {
            Service.DockState.Clear();
            var kvp = message.DockStates.Where(x => x.Key == message.Name).FirstOrDefault();
            if (kvp.Value == null) { return; }
            InternalDockState = kvp.Value.ToList();
        });

        // Toggles the project's enabled flag. A disabled project becomes enabled, and unless the
        // project is new, its last child is disabled: with three children, index 2. An enabled
        // project that has children is disabled together with each child implementing
        // IIsEnabledPropertyData, and one without children stays as it is.
        _messenger.Register<NewProjectCreatedMessage>(this, (recipient, message) =>
        {
            System.Diagnostics.Debug.WriteLine(".currectproject-li _messenger.Register<NewProjectCreatedMessage>");
            if (message.Project.IsEnabled == false)
            {
                message.Project.IsEnabled = true;

                if (message.IsNew == false && message.Project.Childrens.Any())
                {
                    ((message.Project).Childrens[^1] as IIsEnabledPropertyData).IsEnabled = false;
                }

            }
            else
            {
                if (message.Project.Childrens.Any())
                {
                    message.Project.IsEnabled = false;

                    foreach (var item in message.Project.Childrens)
                    {
                        if (item is IIsEnabledPropertyData iIsEnabledPropertyData)
                        {
                            iIsEnabledPropertyData.IsEnabled = false;
                        }
                    }
                }
            }

            // Only a project with children goes on. Its first reference id, if it is an
            // IReadOnlyDataId, becomes the object editor panel's dock state through a new DataId
            // with the same type and id.
            if (message.Project.Childrens.Any() == false) { return; }
            var data = (message.Project as IDataExtraInformation).ReferenceDataIds[0];
            if (data == null) { return; }
            var referenceDataId = data as IReadOnlyDataId;
            if (referenceDataId == null) { return; }
            AddDockPositionDockState(typeof(ObjectEditorPanelViewModel), new List<IDataIdInformation>() { new DataId(referenceDataId.DataType, referenceDataId.Id) });

        });

        // Applies the same object editor step to the project that is now current, without changing
        // any enabled flag.
        _messenger.Register<CurrentProjectChangedMessage>(this, (recipient, message) =>
        {
            System.Diagnostics.Debug.WriteLine(".currectproject-li _messenger.Register<CurrentProjectChangedMessage>");

            if (message.CurrentProject.Childrens.Any() == false) { return; }
            var data = (message.CurrentProject as IDataExtraInformation).ReferenceDataIds[0];
            if (data == null) { return; }
            var referenceDataId = data as IReadOnlyDataId;
            if (referenceDataId == null) { return; }
            AddDockPositionDockState(typeof(ObjectEditorPanelViewModel), new List<IDataIdInformation>() { new DataId(referenceDataId.DataType, referenceDataId.Id) });
        });

        // Runs as a dialog opens. It sets the dialog flag and changes the log panel's anchorable
        // state with an empty rectangle, then requests an update. It sets the log panel's position
        // without sending, and reapplies the engine log's dock-position type.
        _messenger.Register<ShowDialogMessage>(this, (recipient, message) =>
        {
            System.ComponentModel.ICollectionView collection = WpfCaptionItemsControl.CreateDefaultCollectionView();
            if (collection.SortDescriptions.Count == 0)
            {
                collection.SortDescriptions.Add(new System.ComponentModel.SortDescription() { PropertyName = "Caption", Direction = ListSortDirection.Ascending });
            }

            _isNowShowDialog = true;

            SetAnchorableDockState(Region.CONFIGURATOR_LOG_PANEL, System.Windows.Int32Rect.Empty);
            _messenger.Send(new DockingUpdateRequestMessage());
            SetDockPositionTypeNotSend(Region.CONFIGURATOR_LOG_PANEL);

            foreach (var item in Service.DockState)
            {
                if (item is not DockPositionDockState) { continue; }
                if (item.ItemType != typeof(ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.EngineLogPanelViewModel)) { continue; }
                SetDockPositionType(item.ItemType, item.DockPositionType, item.ReferenceDataIds);
            }

            // This Unload is undone by Load in the CloseDialogMessage handler.
            // DialogInteractionHandler sends the close message in a finally block, so the pair
            // stays matched even when the dialog action throws.
            Service.Unload();
        });

        // Undoes the show handler: it resets the log panel's dock position type, requests an
        // update and reapplies the engine log state. It reloads the service and only then clears
        // the dialog flag.
        _messenger.Register<CloseDialogMessage>(this, (recipient, message) =>
        {
            ResetDockPositionType(Region.CONFIGURATOR_LOG_PANEL);
            _messenger.Send(new DockingUpdateRequestMessage());


            foreach (var item in Service.DockState)
            {
                if (item is not DockPositionDockState) { continue; }
                if (item.ItemType != typeof(ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.EngineLogPanelViewModel)) { continue; }
                SetDockPositionType(item.ItemType, item.DockPositionType, item.ReferenceDataIds);
            }

            Service.Load();
            _isNowShowDialog = false;
        });

    }

    /// <summary>
    /// The InServicesManager.
    /// </summary>
    public IServicesManager InServicesManager => Ioc.Default.GetService<IServicesManager>();
}
