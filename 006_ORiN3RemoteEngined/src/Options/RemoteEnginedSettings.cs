using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Options
{
	/// <summary>
	/// RemoteEnginedの設定
	/// </summary>
	internal class RemoteEnginedSettings
	{
		/// <summary>
		/// Core終了を待つ時間(秒単位)
		/// </summary>
		public int RemoteEngineCoreTerminateWaitTimes { get; set; } = 30;

		/// <summary>
		/// RemoteEngineCoreのホスト URL
		/// </summary>
		public string RemoteEngineCoreUrl { get; set; } = "http://127.0.0.1:7104";

		/// <summary>
		/// RemoteEngineCoreとメッセージの通信を行う際の始点を表す文字列
		/// </summary>
		public string RemoteEngineCoreMessageStartCode { get; set; } = "C78CF45B-A84C-4A05-A5CE-6597C9024653";

		/// <summary>
		/// RemoteEngineCoreとメッセージの通信を行う際の終点を表す文字列
		/// </summary>
		public string RemoteEngineCoreMessageEndCode { get; set; } = "8B3D3426-2C99-40F2-B014-79DAEF3EF2A4";

		/// <summary>
		/// ISRL/GCIPファイルを出力するディレクトリパス
		/// </summary>
		public string FileOutputDirectory { get; set; } = string.Empty;

		/// <summary>
		/// 認可情報取得時の上限件数
		/// </summary>
		public int MaxAuthorities { get; set; } = 100;

		/// <summary>
		/// ライセンス情報取得時の上限件数
		/// </summary>
		public int MaxLicenses { get; set; } = 100;

		/// <summary>
		/// ライセンスサーバーのURL
		/// </summary>
		public string LicenseServerUrl { get; set; } = string.Empty;

		/// <summary>
		/// ライセンス情報送信タイムアウト時間(秒)
		/// </summary>
		public int SendLicenseInfoTimeoutSeconds { get; set; } = 60;
	}
}
