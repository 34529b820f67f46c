/*
 * Base view model for a dockable panel that mirrors its layout into an IDockState. Init copies the
 * state's values into the backing fields, after which several property setters write both the
 * field and the dock state. Docking events arrive as relay commands (state change, resize, move,
 * close), which update the show action and send requests or floating-data messages through the
 * messenger. The panel also handles target-id changes and removals addressed to its own Id,
 * turning a removal into a close request. It is activated as a recipient in the constructor and
 * deactivated by Cleanup or closing.
 */
using System.Windows;

using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevZest.Windows.Docking;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases
{
    /// <summary>
    /// Dock配置可能なパネルベースViewModel
    /// </summary>
    public abstract partial class DockItemPanelViewModelBase : ObservableRecipient, IDockItemViewModel
        , IRecipient<DockStateTargetIdChangedMessage>
        , IRecipient<DockStateRemovedMessage>
    {
        /// <summary>
        /// Random until Init replaces it with the dock state's Id; both Receive handlers compare
        /// incoming ids against this value.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        private IDockState? _dockState;

        /// <summary>
        /// 本パネルの状態
        /// </summary>
        protected IDockState? DockState 
        { 
            get => _dockState;
            // Assigning null throws; Init writes the field directly and bypasses this check.
            set
            {
                _dockState = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        private Guid _targetId;

        /// <summary>
        /// Stays UNSET until Init or a docking state change assigns a position.
        /// </summary>
        private DockPositionType _mainDockPosition = DockPositionType.UNSET;

        private DockPositionType _beforeDockPosition = DockPositionType.UNSET;

        private SelectedType _selectedType;

        private DockItemShowMethodType _showMethod;

        /// <summary>
        /// Placeholder until Init replaces it with the dock state's ShowActionData.
        /// </summary>
        private IShowActionData _showAction = new Models.Data.ShowActionData();

        public IShowActionData ShowAction
        {
            get => _showAction;

            set
            {
                // The request is built, the field is updated, and only then is the request sent,
                // so recipients that read ShowAction see the new value. This setter does not write
                // to DockState.
                UpdateShowActionDataRequestMessage requestMessage = new UpdateShowActionDataRequestMessage(Id, value);
                _showAction = value;
                Messenger.Send(requestMessage);
            }
        }

        /// <summary>
        /// Dockパネル ID
        /// </summary>
        public Guid Id 
        {
            get => _id;
            set
            {
                // Changes only the local id and leaves the dock state's Id unchanged; incoming
                // messages are then matched against the new value.
                _id = value;
            }
        }

        /// <summary>
        /// 対象IDを取得・設定します
        /// </summary>
        public Guid TargetId 
        {
            get => _targetId;
            set
            {
                _targetId = value;
                // Also writes to the dock state, so Init must have run first.
                DockState.SetTargetId(value);
            }
        }

        /// <summary>
        /// ドック位置を取得・設定します
        /// </summary>
        public DockPositionType MainDockPosition 
        { 
            get=>_mainDockPosition;
            set
            {
                _mainDockPosition = value;
                // Also written to the dock state, with the same Init precondition.
                DockState.SetDockPosition(value);
            }
        }

        /// <summary>
        /// 以前のドック位置を取得・設定します。
        /// </summary>
        public DockPositionType BeforeDockPosition
        {
            get => _beforeDockPosition;
            set
            {
                // Kept only locally; the dock state does not receive the previous position.
                _beforeDockPosition = value;
            }
        }

        /// <summary>
        /// 選択状態
        /// </summary>
        public SelectedType SelectedType
        {
            get => _selectedType;
            set
            {
                _selectedType = value;
                DockState.SetSelectedType(value);
            }
        }

        public DockItemShowMethodType ShowMethod
        {
            get => _showMethod;
            set
            {
                _showMethod = value;
                // Written into the dock state's ShowActionData rather than into the local
                // ShowAction.
                DockState.ShowActionData.SetShowMethod(value);
            }
        }

        /// <summary>
        /// False by default; only derived classes can change these.
        /// </summary>
        public virtual bool CanUndo { get; protected set; }

        public virtual bool CanRedo { get; protected set; }

        /// <summary>
        /// タイトル
        /// </summary>
        [ObservableProperty]
        private string _title = string.Empty;

        /// <summary>
        /// タブのテキスト
        /// </summary>
        [ObservableProperty]
        private string _tabText = string.Empty;

        /// <summary>
        /// Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases.DockItemPanelViewModelBase クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="messenger"></param>
        public DockItemPanelViewModelBase(IMessenger messenger) : base(messenger)
        {
            // Activation makes the messenger register the IRecipient handlers; Cleanup and
            // OnClosedPanel reverse it.
            IsActive = true;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dockState">ペイン情報</param>
        public virtual void Init(IDockState dockState)
        {
            // Fields are set directly rather than through the setters, so loading a state neither
            // writes the values back nor sends an update request. ShowMethod and
            // BeforeDockPosition are not loaded and keep their defaults.
            Guid targetId = dockState.TargetId;
            _dockState = dockState;
            _id = dockState.Id;
            _showAction = dockState.ShowActionData;
            _targetId = targetId;
            _mainDockPosition = dockState.DockPosition;
            _selectedType = dockState.SelectedType;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Cleanup()
        {
            // Deactivation unregisters this recipient's message handlers.
            IsActive = false;
        }

        /// <summary>
        /// 元に戻す処理
        /// </summary>
        protected virtual void OnUndo()
        {
        }

        /// <summary>
        /// やり直し処理
        /// </summary>
        protected virtual void OnRedo()
        {
        }

        [RelayCommand]
        public void Undo()
        {
            // Calls the virtual hook; the base version does nothing.
            OnUndo();
        }

        [RelayCommand]
        public void Redo()
        {
            // Calls the virtual hook; the base version does nothing.
            OnRedo();
        }

        [RelayCommand]
        private void DockStateChanged(DockItemStateEventArgs e)
        {
            // A Loaded notification changes nothing.
            if (e.StateChangeMethod == DockItemStateChangeMethod.Loaded)
            {
                return;
            }

            if (e.ShowMethod.HasValue)
            {
                // The show method is recorded even when the new position turns out to be Dock,
                // because this step comes before that check.
                ShowMethod = e.ShowMethod.Value.ToDockItemShowMethodType();
            }

            // A new position of Dock stops here, so positions and the show action stay unchanged.
            if (e.NewDockPosition == DockPosition.Dock)
            {
                return;
            }

            // The previous position is stored first; the MainDockPosition setter also writes the
            // new one into the dock state.
            BeforeDockPosition = e.OldDockPosition.ToDockPositionType();
            MainDockPosition = e.NewDockPosition.ToDockPositionType();

            // Leaving Document replaces the show action, which sends only the setter's request.
            // From any other position, a non-null show action also sends the update-all request,
            // and a null one leaves everything after this point unchanged.
            if (e.OldDockPosition == DockPosition.Document)
            {
                ShowAction = ShowActionParser.ParseShowActionData(e.ShowAction);
            }
            else if (e.ShowAction is not null)
            {
                // Snapshots the dock state's show action before the setter runs, so the request
                // carries the prior values.
                var oldValue = DockState.ShowActionData.Clone();
                ShowAction = ShowActionParser.ParseShowActionData(e.ShowAction);

                // Sent after the setter's own request, so recipients receive the show-action
                // update first.
                UpdateAllDockStatesRequestMessage requestMessage = new(Id, oldValue, ShowAction, BeforeDockPosition, MainDockPosition);
                Messenger.Send(requestMessage);
            }
        }

        [RelayCommand]
        private void ChangeSize(Size size)
        {
            // A None show action stores no size.
            if (ShowAction.Type == ShowActionType.None) 
            {
                return;
            }

            // Type and side are read from ShowAction, while sizes are written to
            // DockState.ShowActionData.
            if (ShowAction.Type == ShowActionType.Dock)
            {
                // Left and right docks keep the width, top and bottom docks keep the height, both
                // in pixels. For example, a 300×150 panel docked Left stores 300 Pixel. Any other
                // side stores nothing.
                switch (ShowAction.Side)
                {
                    case DockType.Left:
                    case DockType.Right:
                        DockState.ShowActionData.SetSize(size.Width);
                        DockState.ShowActionData.SetSizeType(SplitterUnitType.Pixel);
                        break;
                    case DockType.Top:
                    case DockType.Bottom:
                        DockState.ShowActionData.SetSize(size.Height);
                        DockState.ShowActionData.SetSizeType(SplitterUnitType.Pixel);
                        break;
                }
            }

            if (ShowAction.Type == ShowActionType.Floating)
            {
                // Stores height and width, then sends a new FloatingData built from all five
                // stored values rather than the stored object itself.
                DockState.ShowActionData.FloatingData.SetHeight(size.Height);
                DockState.ShowActionData.FloatingData.SetWidth(size.Width);
                DockItemFloatingDataChangedMessage message = new(new FloatingData(
                    height: DockState.ShowActionData.FloatingData.Height,
                    width: DockState.ShowActionData.FloatingData.Width,
                    top: DockState.ShowActionData.FloatingData.Top,
                    left: DockState.ShowActionData.FloatingData.Left,
                    floatingGroupNo: DockState.ShowActionData.FloatingData.FloatingGroupNo));
                Messenger.Send(message);
            }
        }

        [RelayCommand]
        private void UpdateLayout(Point point)
        {
            // Only floating panels record their position. Y becomes Top and X becomes Left, so the
            // point (40, 25) stores Top 25 and Left 40.
            if (ShowAction.Type == ShowActionType.Floating)
            {
                DockState.ShowActionData.FloatingData.SetTop(point.Y);
                DockState.ShowActionData.FloatingData.SetLeft(point.X);
                DockItemFloatingDataChangedMessage message = new(new FloatingData(
                    height: DockState.ShowActionData.FloatingData.Height,
                    width: DockState.ShowActionData.FloatingData.Width,
                    top: DockState.ShowActionData.FloatingData.Top,
                    left: DockState.ShowActionData.FloatingData.Left,
                    floatingGroupNo: DockState.ShowActionData.FloatingData.FloatingGroupNo));
                Messenger.Send(message);
            }
        }

        [RelayCommand]
        private void ClosePanel()
        {
            // Closing goes through the virtual hook, whose base version deactivates the recipient.
            OnClosedPanel();
        }

        public void Receive(DockStateTargetIdChangedMessage message)
        {
            // Only messages for this panel's Id apply; the TargetId setter also writes the new id
            // into the dock state.
            if (message.Id.Equals(Id))
            {
                TargetId = message.NewValue;
            }
        }

        public virtual void Receive(DockStateRemovedMessage message)
        {
            // A removal of this panel's state becomes a close request carrying the same Id; the
            // panel does not close itself here.
            if (message.Id.Equals(Id))
            {
                DockItemCloseRequestMessage dockItemCloseRequestMessage = new(Id);
                Messenger.Send(dockItemCloseRequestMessage);
            }
        }

        /// <summary>
        /// 浮遊状態の端末グループ番号の初期化
        /// </summary>
        /// <param name="floatingGroupNo"></param>
        internal void SetFloatingGroupNo(int floatingGroupNo)
        {
            // Writes straight into the dock state without sending a floating-data message, and
            // requires Init to have run.
            DockState.ShowActionData.FloatingData.SetFloatingGroupNo(floatingGroupNo);
        }

        /// <summary>
        /// パネルが閉じられた後の処理
        /// </summary>
        protected virtual void OnClosedPanel()
        {
            // Overrides that skip the base call leave the recipient registered for messages.
            IsActive = false;
        }
    }
}
