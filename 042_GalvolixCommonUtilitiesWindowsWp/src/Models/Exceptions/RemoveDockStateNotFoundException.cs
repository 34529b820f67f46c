namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Exceptions
{
    /// <summary>
    /// RemoveDockState の引数に指定した ID に一致する DockState が存在しない場合に返す例外です。
    /// </summary>
    internal class RemoveDockStateNotFoundException : System.Exception
    {
        /// <summary>
        /// The {0} placeholder receives the Id that was not found.
        /// </summary>
        private const string ExceptionMessage = "No DockState matching the ID you tried to delete were found. [ID={0}]";

        /// <summary>
        /// Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Exceptions.RemoveDockStateNotFoundException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="id"></param>
        public RemoveDockStateNotFoundException(Guid id)
            : base(string.Format(ExceptionMessage, id))
        {
        }
    }
}
