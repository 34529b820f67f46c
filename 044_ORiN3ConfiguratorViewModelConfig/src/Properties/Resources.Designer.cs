namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.ViewModel.ConfiguratorLog.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource Lookup
        ///   リソース検索に対して現在のスレッドの CurrentUICulture プロパティを
        ///   オーバーライドします。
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
        
        public static string CheckBox_SelectAllFilter {
            get {
                return ResourceManager.GetString("CheckBox_SelectAllFilter", resourceCulture);
            }
        }
        
        public static string Column_Header_DateTime {
            get {
                return ResourceManager.GetString("Column_Header_DateTime", resourceCulture);
            }
        }
        
        public static string Column_Header_LogType {
            get {
                return ResourceManager.GetString("Column_Header_LogType", resourceCulture);
            }
        }
        
        public static string Column_Header_Message {
            get {
                return ResourceManager.GetString("Column_Header_Message", resourceCulture);
            }
        }
        
        public static string Context_Menu_Copy_Selected_Logs {
            get {
                return ResourceManager.GetString("Context_Menu_Copy_Selected_Logs", resourceCulture);
            }
        }
        
        public static string Title_ProviderLogSuffix {
            get {
                return ResourceManager.GetString("Title_ProviderLogSuffix", resourceCulture);
            }
        }

        public static string Title_RemoteEngineLog {
            get {
                return ResourceManager.GetString("Title_RemoteEngineLog", resourceCulture);
            }
        }

        public static string ToolItem_ClearAll {
            get {
                return ResourceManager.GetString("ToolItem_ClearAll", resourceCulture);
            }
        }
        
        public static string ToolItem_StartAutoScroll {
            get {
                return ResourceManager.GetString("ToolItem_StartAutoScroll", resourceCulture);
            }
        }
        
        public static string ToolItem_StartMonitor {
            get {
                return ResourceManager.GetString("ToolItem_StartMonitor", resourceCulture);
            }
        }
        
        public static string ToolItem_StopAutoScroll {
            get {
                return ResourceManager.GetString("ToolItem_StopAutoScroll", resourceCulture);
            }
        }
        
        public static string ToolItem_StopMonitor {
            get {
                return ResourceManager.GetString("ToolItem_StopMonitor", resourceCulture);
            }
        }
    }
}
