namespace ORiN3.Configurator.ViewModel.ObjectExplorer.Properties {
    /// <summary>
    ///   厳密に型指定されたリソース クラスなどを検索するために使用される、文字列をルックアップするリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.ViewModel.ObjectExplorer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource 検索に対し現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        public static string ButtonContent_AddRuntimeHost {
            get {
                return ResourceManager.GetString("ButtonContent_AddRuntimeHost", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Add {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Add", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Attach {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Attach", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_AttachAll {
            get {
                return ResourceManager.GetString("ContextMenuTitle_AttachAll", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_AuthoritySetting {
            get {
                return ResourceManager.GetString("ContextMenuTitle_AuthoritySetting", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Configuration {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Configuration", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Connect {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Connect", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Create {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Create", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_CreateAll {
            get {
                return ResourceManager.GetString("ContextMenuTitle_CreateAll", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Delete {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Delete", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Detach {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Detach", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Disconnect {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Disconnect", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_GenerateCode {
            get {
                return ResourceManager.GetString("ContextMenuTitle_GenerateCode", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_GenerateCSharpCode {
            get {
                return ResourceManager.GetString("ContextMenuTitle_GenerateCSharpCode", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_GeneratePythonCode {
            get {
                return ResourceManager.GetString("ContextMenuTitle_GeneratePythonCode", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_License {
            get {
                return ResourceManager.GetString("ContextMenuTitle_License", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_LicenseSetting {
            get {
                return ResourceManager.GetString("ContextMenuTitle_LicenseSetting", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Manual {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Manual", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Move {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Move", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Move_Down {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Move_Down", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Move_Up {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Move_Up", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_ProviderAddition {
            get {
                return ResourceManager.GetString("ContextMenuTitle_ProviderAddition", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_ProviderInstallation {
            get {
                return ResourceManager.GetString("ContextMenuTitle_ProviderInstallation", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_ProviderProcesses {
            get {
                return ResourceManager.GetString("ContextMenuTitle_ProviderProcesses", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_RemoteEngineLog {
            get {
                return ResourceManager.GetString("ContextMenuTitle_RemoteEngineLog", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Remove {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Remove", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Restart {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Restart", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_Show {
            get {
                return ResourceManager.GetString("ContextMenuTitle_Show", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_ShowLog {
            get {
                return ResourceManager.GetString("ContextMenuTitle_ShowLog", resourceCulture);
            }
        }
        
        public static string ContextMenuTitle_SystemLog {
            get {
                return ResourceManager.GetString("ContextMenuTitle_SystemLog", resourceCulture);
            }
        }
        
        public static string Message_AttachProvider {
            get {
                return ResourceManager.GetString("Message_AttachProvider", resourceCulture);
            }
        }
        
        public static string Message_CannnotConnectToRemoteEngine {
            get {
                return ResourceManager.GetString("Message_CannnotConnectToRemoteEngine", resourceCulture);
            }
        }
        
        public static string Message_CreateProvider {
            get {
                return ResourceManager.GetString("Message_CreateProvider", resourceCulture);
            }
        }
        
        public static string Message_FailedGetDocumentUri {
            get {
                return ResourceManager.GetString("Message_FailedGetDocumentUri", resourceCulture);
            }
        }
        
        public static string Message_FailedToConnectController {
            get {
                return ResourceManager.GetString("Message_FailedToConnectController", resourceCulture);
            }
        }
        
        public static string Message_FailedToCreate {
            get {
                return ResourceManager.GetString("Message_FailedToCreate", resourceCulture);
            }
        }
        
        public static string Message_FailedToDelete {
            get {
                return ResourceManager.GetString("Message_FailedToDelete", resourceCulture);
            }
        }
        
        public static string Message_FailedToDisconnectController {
            get {
                return ResourceManager.GetString("Message_FailedToDisconnectController", resourceCulture);
            }
        }
        
        public static string Message_FailedToRestartRemoteEngine {
            get {
                return ResourceManager.GetString("Message_FailedToRestartRemoteEngine", resourceCulture);
            }
        }
        
        public static string Message_FailedToShowManual {
            get {
                return ResourceManager.GetString("Message_FailedToShowManual", resourceCulture);
            }
        }
        
        public static string Message_NoAvailableDocumentUri {
            get {
                return ResourceManager.GetString("Message_NoAvailableDocumentUri", resourceCulture);
            }
        }
        
        public static string Message_RemoveObject {
            get {
                return ResourceManager.GetString("Message_RemoveObject", resourceCulture);
            }
        }
        
        public static string Message_SaveClipboard {
            get {
                return ResourceManager.GetString("Message_SaveClipboard", resourceCulture);
            }
        }
        
        public static string Message_UpperLimit {
            get {
                return ResourceManager.GetString("Message_UpperLimit", resourceCulture);
            }
        }
        
        public static string PanelTitle_ObjectExplorer {
            get {
                return ResourceManager.GetString("PanelTitle_ObjectExplorer", resourceCulture);
            }
        }
    }
}
