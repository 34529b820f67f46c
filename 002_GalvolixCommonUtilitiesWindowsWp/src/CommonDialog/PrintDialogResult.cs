using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// 印刷ダイアログの結果
/// </summary>
public record PrintDialogResult(bool Result) : IPrintDialogResult;
