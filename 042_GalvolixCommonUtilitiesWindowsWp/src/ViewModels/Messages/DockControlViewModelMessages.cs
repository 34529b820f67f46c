/*
 * Defines the messages exchanged over the messenger for dock items. A show request carries the
 * view-model type, the dock position and the data ids. Its generic subclass stores a typed
 * callback and exposes it through the base class as Action<object?>. This lets a recipient that
 * only knows the base class create the view model and hand it back. ShowActionDataChangedMessage
 * reports new show-action data for the item with a given id.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using CommunityToolkit.Mvvm.Messaging.Messages;
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Messages
{
    /// <summary>
    /// <see cref="DockControlViewModel.Show(DockItemViewModelBase, DevZest.Windows.Docking.ShowAction)"/>で表すべき項目。
    /// 項目が生成できたのち、Callbackに受けた値を必ず呼ぶこと。
    /// </summary>
    public abstract class DockItemShowRequestMessage
    {
        /// <summary>
        /// コールバック。
        /// 引数に生成したViewModelが渡される。
        /// 必ずどんなタイミングでもコールすること。
        /// </summary>
        public abstract Action<object?> Callback { get; }

        /// <summary>
        /// ViewModelの型
        /// </summary>
        public Type ViewModelType { get; }

        /// <summary>
        /// 表示時の位置。
        /// </summary>
        public DockPositionType DockPosition { get; init; }

        /// <summary>
        /// Set to an empty array by the base constructor. It is null only if a caller passes null
        /// through a constructor or an initializer.
        /// </summary>
        public IEnumerable<IDataIdInformation> DataIds { get; init; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="type">ViewModelの型</param>
        protected DockItemShowRequestMessage(Type type)
        {
            ViewModelType = type;
            DataIds = Array.Empty<IDataIdInformation>();
        }

    }

    /// <summary>
    /// Every constructor chains to the three-argument one. Position defaults to AtPanelFirstShown,
    /// data ids to an empty array and the callback to one that does nothing. ViewModelType is
    /// always typeof(TDockItem).
    /// </summary>
    public class DockItemShowRequestMessage<TDockItem> : DockItemShowRequestMessage where TDockItem : class, IDockItemViewModel
    {
        private readonly Action<TDockItem> _callback;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dockPosition">表示ポジション</param>
        public DockItemShowRequestMessage(DockPositionType dockPosition) : this(dockPosition, Array.Empty<IDataIdInformation>(), _ => { })
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dockPosition">表示ポジション</param>
        /// <param name="dataIds">担当データ</param>
        public DockItemShowRequestMessage(DockPositionType dockPosition, IEnumerable<IDataIdInformation> dataIds) : this(dockPosition, dataIds, _ => { })
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dockPosition">表示ポジション</param>
        /// <param name="callback">コールバック</param>
        public DockItemShowRequestMessage(DockPositionType dockPosition, Action<TDockItem> callback) : this(dockPosition, Array.Empty<IDataIdInformation>(), callback)
        {
        }


        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dataIds">担当データ</param>
        public DockItemShowRequestMessage(IEnumerable<IDataIdInformation> dataIds) : this(DockPositionType.AtPanelFirstShown, dataIds, _ => { })
        {
        }


        public DockItemShowRequestMessage(IEnumerable<IDataIdInformation> dataIds, Action<TDockItem> callback) : this(DockPositionType.AtPanelFirstShown, dataIds, callback)
        {   
        }


        public DockItemShowRequestMessage(Action<TDockItem> callback) : this(DockPositionType.AtPanelFirstShown, Array.Empty<IDataIdInformation>(), callback)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dockPosition">表示ポジション</param>
        /// <param name="dataIds">担当データ</param>
        public DockItemShowRequestMessage(DockPositionType dockPosition, IEnumerable<IDataIdInformation> dataIds, Action<TDockItem> callback) : base(typeof(TDockItem))
        {
            DockPosition = dockPosition;
            // The sequence is stored as given, not copied. Changes the caller later makes to a
            // passed list are therefore visible to the recipient.
            DataIds = dataIds;
            // Callback wraps this delegate and casts its object argument to TDockItem. Passing an
            // object of another type throws InvalidCastException, and null reaches the callback as
            // null.
            _callback = callback;
        }

        /// <inheritdoc/>
        public override Action<object?> Callback => viewModel => _callback((TDockItem)viewModel!);
    }

    /// <summary>
    /// Id names the dock item whose show-action data changed.
    /// </summary>
    public class ShowActionDataChangedMessage : ValueChangedMessage<IShowActionData>
    {
        public ShowActionDataChangedMessage(Guid guid, IShowActionData showActionData) : base(showActionData)
        {
            Id = guid;
            // ShowActionData refers to the same object as the inherited Value, under a clearer
            // name.
            ShowActionData = showActionData;
        }

        public Guid Id { get; }

        public IShowActionData ShowActionData { get; }
    }
}
