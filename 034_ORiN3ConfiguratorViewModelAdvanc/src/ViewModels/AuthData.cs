using System.Collections.Generic;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
	/// <summary>
	/// The default target type is IeAg when none is set.
	/// </summary>
	internal class AuthData
	{
		/// <summary>
		/// アクセス制御ポリシー ID
		/// </summary>
		public string Id { get; set; } = string.Empty;
		/// <summary>
		/// アクセス制御ポリシー 名前
		/// </summary>
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// アクセス権限 Allow/Deny
		/// </summary>
		public ActionType ActionType { get; set; }
		/// <summary>
		/// アクセス対象の認可ドメイン タイプ
		/// </summary>
		public AuthorityTargetType TargetType { get; set; } = AuthorityTargetType.IeAg;
		/// <summary>
		/// コメント
		/// </summary>
		public string Comment { get; set; } = string.Empty;
		/// <summary>
		/// アクセス権限 条件リスト
		/// </summary>
		public List<AuthConditionData> Conditions { get; set; } = [];
		/// <summary>
		/// アクセス権限 ターゲットリスト
		/// </summary>
		public List<AuthTargetData> Targets { get; set; } = [];
	}
}
