/*
 * Exception with a fixed English message, raised when a DockState being added already exists. It
 * takes no arguments, so the message never names the duplicate.
 */
namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Exceptions
{
    /// <summary>
    /// 追加しようとした DockState が既に存在する場合に返す例外です。
    /// </summary>
    internal class DockStateAlreadyExistsException : System.Exception
    {
        private const string ExceptionMessage = "The DockState you tried to add already exists.";

        /// <summary>
        /// DockStateAlreadyExistsException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public DockStateAlreadyExistsException()
            : base(ExceptionMessage)
        {
        }
    }
}
