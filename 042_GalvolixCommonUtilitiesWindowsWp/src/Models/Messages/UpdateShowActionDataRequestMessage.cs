using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages
{
    /// <summary>
    /// 浮遊状態のドック状態の更新を要求するメッセージです。
    /// </summary>
    internal class UpdateShowActionDataRequestMessage : RequestMessage<Guid>
    {
        /// <summary>
        /// Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages.UpdateShowActionDataRequestMessage クラスの初期化
        /// </summary>
        /// <param name="sourceId">更新を実行した依存性制御プロパティを持つ UI 要素のインスタンスID</param>
        /// <param name="showAction">変更後の浮遊ドック状態</param>
        public UpdateShowActionDataRequestMessage(Guid sourceId, IShowActionData showAction)
        {
            // The sender's Id lets receivers find which panel's saved show action to replace.
            Id = sourceId;
            ShowActionData = showAction;
        }

        /// <summary>
        /// 通知元の依存関係プロパティを持つ UI 要素のインスタンス
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// 変更後のドック状態
        /// </summary>
        public IShowActionData ShowActionData { get; }
    }
}
