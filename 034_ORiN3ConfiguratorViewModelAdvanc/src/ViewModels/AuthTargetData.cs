using System;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
    /// <summary>
    /// 認証対象データ
    /// </summary>
    /// <param name="Name">認証対象オブジェクト名</param>
    /// <param name="Type">オブジェクトタイプ</param>
    internal record AuthTargetData(string Name, string Type);
}
