using System;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels
{
    /// <summary>
    /// The view model of one dock item (panel): its identity, where and how it is shown, and its
    /// undo/redo. Init gives it its stored dock state; Cleanup ends it.
    /// </summary>
    public interface IDockItemViewModel
    {
        Guid Id { get; set; }

        Guid TargetId { get; set; }

        string Title { get; set; }

        string TabText { get; set; }

        DockPositionType MainDockPosition { get; set; }

        DockPositionType BeforeDockPosition { get; set; }

        SelectedType SelectedType { get; set; }

        DockItemShowMethodType ShowMethod { get; set; }

        IShowActionData ShowAction { get; set; }

        bool CanUndo { get; }

        bool CanRedo { get; }

        void Init(IDockState dockState);

        void Cleanup();

        void Undo();

        void Redo();
    }
}
