namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages
{
    /// <summary>
    /// DockStateのコレクションがクリアされた際にメッセージを送信するクラスです。
    /// </summary>
    public class DockStatesClearedMessage
    {
        /// <summary>
        /// <see cref="DockStatesClearedMessage"/> の新しいインスタンスを初期化します。
        /// </summary>
        public DockStatesClearedMessage()
        {
        }
    }
}
