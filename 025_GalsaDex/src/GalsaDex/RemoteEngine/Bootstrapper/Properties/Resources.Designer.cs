namespace GalsaDex.RemoteEngine.Bootstrapper.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を再実行するか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalsaDex.RemoteEngine.Bootstrapper.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に type 指定されたこのリソース クラスを使用して、すべての resource lookup の
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   AcceptTheAgreement に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string AcceptTheAgreement {
            get {
                return ResourceManager.GetString("AcceptTheAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;戻る(&amp;B) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string BackButton {
            get {
                return ResourceManager.GetString("BackButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル(&amp;C) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime のインストールを中止しますか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CancelConfirmMessage {
            get {
                return ResourceManager.GetString("CancelConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime のインストールをキャンセルしました。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CanceledMessage {
            get {
                return ResourceManager.GetString("CanceledMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「次へ」ボタンでインストールを開始します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmInstallDirection {
            get {
                return ResourceManager.GetString("ConfirmInstallDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以下の内容で、GalsaDex Server Runtime をインストールします。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmInstallMessage {
            get {
                return ResourceManager.GetString("ConfirmInstallMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「次へ」ボタンで削除を開始します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmRemoveDirection {
            get {
                return ResourceManager.GetString("ConfirmRemoveDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以下の内容で、GalsaDex Server Runtime を削除します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmRemoveMessage {
            get {
                return ResourceManager.GetString("ConfirmRemoveMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「次へ」ボタンで更新を開始します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmUpgradeDirection {
            get {
                return ResourceManager.GetString("ConfirmUpgradeDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以下の内容で、GalsaDex Server Runtime を更新します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmUpgradeMessage {
            get {
                return ResourceManager.GetString("ConfirmUpgradeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime のダウングレードはできません。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string DowngradeDetectedMessage {
            get {
                return ResourceManager.GetString("DowngradeDetectedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードは必ず入力してください。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EmptyPasswordErrorMessage {
            get {
                return ResourceManager.GetString("EmptyPasswordErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   セットアップ ウィザードを閉じるには [終了] をクリックします。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EndDirection {
            get {
                return ResourceManager.GetString("EndDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   End User License Agreement に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Eula {
            get {
                return ResourceManager.GetString("Eula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用許諾書の内容に同意する場合は、下記ボックスをチェックしてください。
        ///次へ ボタンをクリックします。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EulaDirection {
            get {
                return ResourceManager.GetString("EulaDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用許諾書に同意される場合は、同意の意思表明として次の手順を実行してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EulaMessage {
            get {
                return ResourceManager.GetString("EulaMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了(&amp;F) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string FinishButton {
            get {
                return ResourceManager.GetString("FinishButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インストール(&amp;I) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string InstallButton {
            get {
                return ResourceManager.GetString("InstallButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string InstallerTitle {
            get {
                return ResourceManager.GetString("InstallerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime のインストールに失敗しました。
        ///インストーラーを削除し、もう一度インストールしてください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string InstallFailedMessage {
            get {
                return ResourceManager.GetString("InstallFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime をインストールしています。
        ///インストール環境によって数分かかる場合があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string InstallingMessage {
            get {
                return ResourceManager.GetString("InstallingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime のインストールが完了しました。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string InstallSucceededMessage {
            get {
                return ResourceManager.GetString("InstallSucceededMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次へ(&amp;N) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NextButton {
            get {
                return ResourceManager.GetString("NextButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime を実行し中のプロセスが存在します。
        ///終了してからインストールを再開してください。
        ///
        ///実行中プロセス 一覧 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ProcessMessage {
            get {
                return ResourceManager.GetString("ProcessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロバイダー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Provider {
            get {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除(&amp;D) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RemoveButton {
            get {
                return ResourceManager.GetString("RemoveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime の削除に失敗しました。
        ///インストーラーを削除し、もう一度実行してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RemoveFailedMessage {
            get {
                return ResourceManager.GetString("RemoveFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime の削除が完了しました。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RemoveSucceededMessage {
            get {
                return ResourceManager.GetString("RemoveSucceededMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime を削除中です。
        ///トースト通知の表示結果によって数分かかる場合があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RemovingMessage {
            get {
                return ResourceManager.GetString("RemovingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   再試行(&amp;R) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RetryButton {
            get {
                return ResourceManager.GetString("RetryButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードの再入力 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string RetypePassword {
            get {
                return ResourceManager.GetString("RetypePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   チェックした項目がORiN3 Server RuntimeのServiceComponentsとして登録されます。
        ///「次へ」ボタンをクリックして次のステップへ進んでください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectProvidersDirection {
            get {
                return ResourceManager.GetString("SelectProvidersDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロバイダー選択 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectProvidersMessage {
            get {
                return ResourceManager.GetString("SelectProvidersMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「次へ」ボタンをクリックして次のステップへ進んでください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StartDirection {
            get {
                return ResourceManager.GetString("StartDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   本プログラムは、あなたのコンピューターにORiN3 Server Runtimeをインストールします。
        ///プログラムを終了したい場合は、この時点で「キャンセル」ボタンをクリックしてください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StartMessage {
            get {
                return ResourceManager.GetString("StartMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新(&amp;U) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpgradeButton {
            get {
                return ResourceManager.GetString("UpgradeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime の更新に失敗しました。
        ///インストーラーを削除し、もう一度実行してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpgradeFailedMessage {
            get {
                return ResourceManager.GetString("UpgradeFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime の更新が完了しました。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpgradeSucceededMessage {
            get {
                return ResourceManager.GetString("UpgradeSucceededMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GalsaDex Server Runtime を更新しています。
        ///インストール環境によって数分かかる場合があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpgradingMessage {
            get {
                return ResourceManager.GetString("UpgradingMessage", resourceCulture);
            }
        }
    }
}
