using System.Collections.ObjectModel;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
    /// <summary>
    /// 認可情報編集の各行のビューモデルの基本クラス。
    /// </summary>
    internal partial class AuthorityDataViewModel : ObservableObject
    {
        /// <summary>
        /// Conditions を JSON にして返す。
        /// </summary>
        public string Condition
        {
            // Computed on every read and never cached, so the value stays current only if
            // OnConditionChanged is called after Conditions is edited; the collection raises no
            // notification for this property by itself.
            get
            {
                // An empty list yields empty text rather than the JSON "[]", so a row without
                // conditions shows a blank cell.
                if (Conditions.Count == 0)
                {
                    return string.Empty;
                }

                return JsonSerializer.Serialize(Conditions);
            }
        }

        /// <summary>
        /// Targets を JSON にして返す。
        /// </summary>
        public string Target
        {
            // Same rule as Condition: recomputed per read, and OnTargetChanged must be called
            // after Targets changes for bound views to refresh.
            get
            {
                // An empty list gives empty text instead of "[]".
                if (Targets.Count == 0)
                {
                    return string.Empty;
                }

                return JsonSerializer.Serialize(Targets);
            }
        }

        /// <summary>
        /// Conditions が変更されたときに Condition プロパティの変更通知を生成する。
        /// </summary>
        public void OnConditionChanged() => OnPropertyChanged(nameof(Condition));

        /// <summary>
        /// Targets が変更されたときに Target プロパティの変更通知を生成する。
        /// </summary>
        public void OnTargetChanged() => OnPropertyChanged(nameof(Target));

        /// <summary>
        /// 認可情報 ID
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// 認可情報名
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 効果
        /// </summary>
        [ObservableProperty]
        private ActionType _effect;

        /// <summary>
        /// 説明
        /// </summary>
        [ObservableProperty]
        private string _comment = string.Empty;

        /// <summary>
        /// 対象タイプ
        /// </summary>
        [ObservableProperty]
        private AuthorityTargetType _targetType;

        /// <summary>
        /// 条件の一覧
        /// </summary>
        public ObservableCollection<AuthConditionData> Conditions { get; } = [];

        /// <summary>
        /// 対象の一覧
        /// </summary>
        public ObservableCollection<AuthTargetData> Targets { get; } = [];
    }
}
