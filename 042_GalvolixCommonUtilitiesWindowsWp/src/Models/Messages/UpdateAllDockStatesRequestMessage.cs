/*
 * Request message sent through the messenger when a panel's docking changes. It carries the
 * panel's id, the show action before and after, and the dock position before and after, so a
 * recipient can update every dock state from one message. The Guid result type comes from
 * RequestMessage<Guid>, which a recipient answers with Reply.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages
{
    /// <summary>
    /// 浮遊状態や固定ドックのサイズ・位置情報の更新を要求するメッセージです。
    /// </summary>
    internal class UpdateAllDockStatesRequestMessage : RequestMessage<Guid>
    {
        /// <summary>
        /// Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages.UpdateAllDockStatesRequestMessage クラスの初期化
        /// </summary>
        /// <param name="sourceId">更新を実行した依存性制御プロパティを持つ UI 要素のインスタンスID</param>
        /// <param name="beforeShowAction">更新前の浮遊ドック状態</param>
        /// <param name="newShowAction">更新後の浮遊ドック状態</param>
        public UpdateAllDockStatesRequestMessage(Guid sourceId, IShowActionData beforeShowAction, IShowActionData newShowAction, DockPositionType beforeDockPosition, DockPositionType newDockPosition)
        {
            // All five values are stored as given without null checks and cannot change
            // afterwards, since the properties are get-only.
            SourceId = sourceId;
            BeforeShowAction = beforeShowAction;
            NewShowAction = newShowAction;
            BeforeDockPosition = beforeDockPosition;
            NewDockPosition = newDockPosition;
        }

        /// <summary>
        /// 更新を実行した依存性制御プロパティを持つ UI 要素のインスタンスID
        /// </summary>
        public Guid SourceId { get; }

        /// <summary>
        /// 変更前のドック状態
        /// </summary>
        public IShowActionData BeforeShowAction { get; }

        /// <summary>
        /// 変更後のドック状態
        /// </summary>
        public IShowActionData NewShowAction { get; }

        /// <summary>
        /// 以前のドック位置
        /// </summary>
        public DockPositionType BeforeDockPosition { get; }

        /// <summary>
        /// 新ドック位置
        /// </summary>
        public DockPositionType NewDockPosition { get; }
    }
}
