namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
    /// <summary>
    /// LicenseDataViewModelクラス
    /// </summary>
    public class LicenseDataViewModel
    {
        /// <summary>
        /// ライセンスのID
        /// </summary>
        public string LicenseId { get; set; } = string.Empty;

        /// <summary>
        /// ライセンス名
        /// </summary>
        public string DisplayName { get; set; } = string.Empty;

        /// <summary>
        /// ライセンスの有効期限
        /// </summary>
        public string ExpirationDatetime { get; set; } = string.Empty;

        /// <summary>
        /// ライセンスが有効化されているか否か
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// ライセンスの無効化が出来るか否か
        /// </summary>
        public bool IsDeactivatable { get; set; }

        /// <summary>
        /// 無効化キー
        /// </summary>
        public string DeactivationKey { get; set; } = string.Empty;

        /// <summary>
        /// ライセンス有効対象
        /// </summary>
        public string Targets { get; set; } = string.Empty;
    }
}
