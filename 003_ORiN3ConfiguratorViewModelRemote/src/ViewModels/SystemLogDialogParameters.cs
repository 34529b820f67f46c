using System.Runtime.InteropServices;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels
{
    /// <summary>
    /// システムログダイアログのパラメータ
    /// </summary>
    /// <param name="HostName">ホスト名</param>
    /// <param name="OSPlatform">OSの種類</param>
    /// <param name="OSDescription">OSの詳細情報</param>
    /// <param name="WindowsEventLogNames">WindowsイベントログのLog名の一覧</param>
    internal record struct SystemLogDialogParameters(string HostName, OSPlatform OSPlatform, string OSDescription, string[] WindowsEventLogNames);
}
