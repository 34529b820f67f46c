namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder によって自動的に生成されました
    // クラスを再生成せずにメンバーを追加または削除するには、.ResX ファイルを編集して、
    // /str オプションを指定して resgen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.ViewModel.AdvancedSetting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        ///   「起動」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Activate {
            get {
                return ResourceManager.GetString("Button_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「追加」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Add {
            get {
                return ResourceManager.GetString("Button_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「キャンセル」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「閉じる」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Close {
            get {
                return ResourceManager.GetString("Button_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「停止」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Deactivate {
            get {
                return ResourceManager.GetString("Button_Deactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「削除」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Delete {
            get {
                return ResourceManager.GetString("Button_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ライセンスの削除」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_DeleteLicense {
            get {
                return ResourceManager.GetString("Button_DeleteLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「編集」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_Edit {
            get {
                return ResourceManager.GetString("Button_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「OК」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Button_OK {
            get {
                return ResourceManager.GetString("Button_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「アクション」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Action {
            get {
                return ResourceManager.GetString("DisplayName_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「起動中」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Activated {
            get {
                return ResourceManager.GetString("DisplayName_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「アクティベーションキー」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_ActivationKey {
            get {
                return ResourceManager.GetString("DisplayName_ActivationKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「アクティベーションステータス」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_ActivationStatus {
            get {
                return ResourceManager.GetString("DisplayName_ActivationStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「追加」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Add {
            get {
                return ResourceManager.GetString("DisplayName_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「全て」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_All {
            get {
                return ResourceManager.GetString("DisplayName_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「常に許可」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Allow {
            get {
                return ResourceManager.GetString("DisplayName_Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「コメント」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Comment {
            get {
                return ResourceManager.GetString("DisplayName_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「条件」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Condition {
            get {
                return ResourceManager.GetString("DisplayName_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「停止中」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Deactivated {
            get {
                return ResourceManager.GetString("DisplayName_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ディアクティベーションキー」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_DeactivationKey {
            get {
                return ResourceManager.GetString("DisplayName_DeactivationKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「拒否」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Deny {
            get {
                return ResourceManager.GetString("DisplayName_Deny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「編集」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Edit {
            get {
                return ResourceManager.GetString("DisplayName_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「結果」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Effect {
            get {
                return ResourceManager.GetString("DisplayName_Effect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「確認対象」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Entity {
            get {
                return ResourceManager.GetString("DisplayName_Entity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ホスト」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Host {
            get {
                return ResourceManager.GetString("DisplayName_Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証キー」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_IdentityKey {
            get {
                return ResourceManager.GetString("DisplayName_IdentityKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「新しいパスワード」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_InputNewPassword {
            get {
                return ResourceManager.GetString("DisplayName_InputNewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「パスワード」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_InputPassword {
            get {
                return ResourceManager.GetString("DisplayName_InputPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「有効期限」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_LicenseExpirationDateTime {
            get {
                return ResourceManager.GetString("DisplayName_LicenseExpirationDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ライセンスID」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_LicenseId {
            get {
                return ResourceManager.GetString("DisplayName_LicenseId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「製品名」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_LicenseName {
            get {
                return ResourceManager.GetString("DisplayName_LicenseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「名称」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Name {
            get {
                return ResourceManager.GetString("DisplayName_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「新しいライセンス」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_NewLicense {
            get {
                return ResourceManager.GetString("DisplayName_NewLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ポート」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Port {
            get {
                return ResourceManager.GetString("DisplayName_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「コメント」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_ReadonlyComment {
            get {
                return ResourceManager.GetString("DisplayName_ReadonlyComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「登録ライセンス」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_RegisteredLicenses {
            get {
                return ResourceManager.GetString("DisplayName_RegisteredLicenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「削除」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Remove {
            get {
                return ResourceManager.GetString("DisplayName_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「再入力」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_RetypePassword {
            get {
                return ResourceManager.GetString("DisplayName_RetypePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「対象」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string DisplayName_Target {
            get {
                return ResourceManager.GetString("DisplayName_Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「アクション」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Action {
            get {
                return ResourceManager.GetString("GridHeader_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「コメント」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Comment {
            get {
                return ResourceManager.GetString("GridHeader_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「適用条件」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Condition {
            get {
                return ResourceManager.GetString("GridHeader_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「結果」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Effect {
            get {
                return ResourceManager.GetString("GridHeader_Effect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「有効」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Enabled {
            get {
                return ResourceManager.GetString("GridHeader_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「名前」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Name {
            get {
                return ResourceManager.GetString("GridHeader_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「確認対象」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Target {
            get {
                return ResourceManager.GetString("GridHeader_Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「条件種別」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Type {
            get {
                return ResourceManager.GetString("GridHeader_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「比較値」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string GridHeader_Value {
            get {
                return ResourceManager.GetString("GridHeader_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「結果がいずれかを選択してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ActionNotSelected {
            get {
                return ResourceManager.GetString("Message_ActionNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証の起動が成功しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_Activated {
            get {
                return ResourceManager.GetString("Message_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証の起動に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ActivationFailed {
            get {
                return ResourceManager.GetString("Message_ActivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証情報の登録に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_AuthAddFailed {
            get {
                return ResourceManager.GetString("Message_AuthAddFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証情報の削除に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_AuthDeleteFailed {
            get {
                return ResourceManager.GetString("Message_AuthDeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証情報の更新に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_AuthUpdateFailed {
            get {
                return ResourceManager.GetString("Message_AuthUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「選択した条件を削除してもよろしいですか？」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ComfirmConditionsDeleted {
            get {
                return ResourceManager.GetString("Message_ComfirmConditionsDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「設定内にすでに同じ条件が存在します。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ConditionDuplicated {
            get {
                return ResourceManager.GetString("Message_ConditionDuplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「対象の条件を選択してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ConditionsNotSelected {
            get {
                return ResourceManager.GetString("Message_ConditionsNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「比較値を入力してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_ConditionValueEmpty {
            get {
                return ResourceManager.GetString("Message_ConditionValueEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証の停止が成功しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_Deactivated {
            get {
                return ResourceManager.GetString("Message_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証の起動に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_DeactivationFailed {
            get {
                return ResourceManager.GetString("Message_DeactivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証機能（RemoteEngine）にアクセスてませんでした。
        ///
        ///overrideファイルの設定を確認してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_FailedToAccessRemoteEngine {
            get {
                return ResourceManager.GetString("Message_FailedToAccessRemoteEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「パスワードの変更に失敗しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_FailedToSetPassword {
            get {
                return ResourceManager.GetString("Message_FailedToSetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「入力したパスワードが正しくないようです。
        ///再度入力してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_IncorrectPassword {
            get {
                return ResourceManager.GetString("Message_IncorrectPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ライセンスの削除が完了しました。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_LicenseDeleted {
            get {
                return ResourceManager.GetString("Message_LicenseDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「パスワードを入力してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_PasswordIsEmpty {
            get {
                return ResourceManager.GetString("Message_PasswordIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「入力したパスワードが一致しません。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_PasswordNotMatch {
            get {
                return ResourceManager.GetString("Message_PasswordNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「パスワードが未設定です。統合認証をOFFにしますか？」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_PasswordNotSet {
            get {
                return ResourceManager.GetString("Message_PasswordNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証機能の設定を削除します。
        ///よろしいですか？」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_RemoveSetting {
            get {
                return ResourceManager.GetString("Message_RemoveSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「統合認証機能を有効にしました。
        ///統合認証機能を使用するにはOSを再起動する必要があります。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_RequiredToRestartProvider {
            get {
                return ResourceManager.GetString("Message_RequiredToRestartProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証対象すでに条件で設定済みです。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_TargetDuplicated {
            get {
                return ResourceManager.GetString("Message_TargetDuplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証対象を選択してください。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_TargetNoSelected {
            get {
                return ResourceManager.GetString("Message_TargetNoSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}はProviderとして登録されていません。」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Message_UnknownProvider {
            get {
                return ResourceManager.GetString("Message_UnknownProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証情報の追加」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_AddAuthority {
            get {
                return ResourceManager.GetString("Title_AddAuthority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「動作設定」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_AdvancedSetting {
            get {
                return ResourceManager.GetString("Title_AdvancedSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証情報の設定」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_AuthoritySetting {
            get {
                return ResourceManager.GetString("Title_AuthoritySetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「適用条件」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_AuthorizationCondition {
            get {
                return ResourceManager.GetString("Title_AuthorizationCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「暗号化キーの入力」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_InputEncKey {
            get {
                return ResourceManager.GetString("Title_InputEncKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「認証」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_InputPassword {
            get {
                return ResourceManager.GetString("Title_InputPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「ライセンス情報の設定」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string Title_LicenseSetting {
            get {
                return ResourceManager.GetString("Title_LicenseSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「コピー」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string ToolTipContent_Copy {
            get {
                return ResourceManager.GetString("ToolTipContent_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「コピーしました」 に類似した、ローカライズされた文字列を検索します。
        /// </summary>
        public static string ToolTipContent_CopySucceeded {
            get {
                return ResourceManager.GetString("ToolTipContent_CopySucceeded", resourceCulture);
            }
        }
    }
}
