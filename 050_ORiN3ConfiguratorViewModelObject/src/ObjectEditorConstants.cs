namespace ORiN3.Configurator.ViewModel.ObjectEditor
{
    /// <summary>
    /// ViewとViewModelそれぞれで使用する共通な定数を定義します。
    /// </summary>
    internal static class ObjectEditorConstants
    {
        /// <summary>
        /// ViewのWidthが300以下の場合にスクロールバーの表示を行う。
        /// </summary>
        public const double ScrollBarVisibilityThreshold = 300.0;

        /// <summary>
        /// ViewのMinWidthの値。
        /// </summary>
        public const double ContentMinWidth = 280.0;
    }
}
