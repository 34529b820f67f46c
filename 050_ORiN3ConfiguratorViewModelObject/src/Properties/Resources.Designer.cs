namespace ORiN3.Configurator.ViewModel.ObjectEditor.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のような長稿ツールを使用して 自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.ViewModel.ObjectEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。このリソース クラスを使用して、すべての
        ///   リソース参照に対して厳密に型指定されたリソース ルックアップを実行します。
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
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Context_Menu_Copy {
            get {
                return ResourceManager.GetString("Context_Menu_Copy", resourceCulture);
            }
        }
        
        public static string DialogTitle_TelemetrySetting {
            get {
                return ResourceManager.GetString("DialogTitle_TelemetrySetting", resourceCulture);
            }
        }
        
        public static string DisplayName_Add {
            get {
                return ResourceManager.GetString("DisplayName_Add", resourceCulture);
            }
        }
        
        public static string DisplayName_Advanced {
            get {
                return ResourceManager.GetString("DisplayName_Advanced", resourceCulture);
            }
        }
        
        public static string DisplayName_Button_Authority {
            get {
                return ResourceManager.GetString("DisplayName_Button_Authority", resourceCulture);
            }
        }
        
        public static string DisplayName_Button_Execute {
            get {
                return ResourceManager.GetString("DisplayName_Button_Execute", resourceCulture);
            }
        }
        
        public static string DisplayName_Button_License {
            get {
                return ResourceManager.GetString("DisplayName_Button_License", resourceCulture);
            }
        }
        
        public static string DisplayName_Button_Setting {
            get {
                return ResourceManager.GetString("DisplayName_Button_Setting", resourceCulture);
            }
        }
        
        public static string DisplayName_ClientCert {
            get {
                return ResourceManager.GetString("DisplayName_ClientCert", resourceCulture);
            }
        }
        
        public static string DisplayName_ClientCertPassword {
            get {
                return ResourceManager.GetString("DisplayName_ClientCertPassword", resourceCulture);
            }
        }
        
        public static string DisplayName_Close {
            get {
                return ResourceManager.GetString("DisplayName_Close", resourceCulture);
            }
        }
        
        public static string DisplayName_Command {
            get {
                return ResourceManager.GetString("DisplayName_Command", resourceCulture);
            }
        }
        
        public static string DisplayName_Comment {
            get {
                return ResourceManager.GetString("DisplayName_Comment", resourceCulture);
            }
        }
        
        public static string DisplayName_Connect {
            get {
                return ResourceManager.GetString("DisplayName_Connect", resourceCulture);
            }
        }
        
        public static string DisplayName_Content {
            get {
                return ResourceManager.GetString("DisplayName_Content", resourceCulture);
            }
        }
        
        public static string DisplayName_Create {
            get {
                return ResourceManager.GetString("DisplayName_Create", resourceCulture);
            }
        }
        
        public static string DisplayName_CreatedDatetime {
            get {
                return ResourceManager.GetString("DisplayName_CreatedDatetime", resourceCulture);
            }
        }
        
        public static string DisplayName_DataGrid_Tag {
            get {
                return ResourceManager.GetString("DisplayName_DataGrid_Tag", resourceCulture);
            }
        }
        
        public static string DisplayName_DataGrid_ValueType {
            get {
                return ResourceManager.GetString("DisplayName_DataGrid_ValueType", resourceCulture);
            }
        }
        
        public static string DisplayName_DateTime {
            get {
                return ResourceManager.GetString("DisplayName_DateTime", resourceCulture);
            }
        }
        
        public static string DisplayName_Delete {
            get {
                return ResourceManager.GetString("DisplayName_Delete", resourceCulture);
            }
        }
        
        public static string DisplayName_Detail {
            get {
                return ResourceManager.GetString("DisplayName_Detail", resourceCulture);
            }
        }
        
        public static string DisplayName_Disconnect {
            get {
                return ResourceManager.GetString("DisplayName_Disconnect", resourceCulture);
            }
        }
        
        public static string DisplayName_Edit {
            get {
                return ResourceManager.GetString("DisplayName_Edit", resourceCulture);
            }
        }
        
        public static string DisplayName_EditTags {
            get {
                return ResourceManager.GetString("DisplayName_EditTags", resourceCulture);
            }
        }
        
        public static string DisplayName_Event {
            get {
                return ResourceManager.GetString("DisplayName_Event", resourceCulture);
            }
        }
        
        public static string DisplayName_Execute {
            get {
                return ResourceManager.GetString("DisplayName_Execute", resourceCulture);
            }
        }
        
        public static string DisplayName_Extension {
            get {
                return ResourceManager.GetString("DisplayName_Extension", resourceCulture);
            }
        }
        
        public static string DisplayName_File {
            get {
                return ResourceManager.GetString("DisplayName_File", resourceCulture);
            }
        }
        
        public static string DisplayName_General {
            get {
                return ResourceManager.GetString("DisplayName_General", resourceCulture);
            }
        }
        
        public static string DisplayName_Get {
            get {
                return ResourceManager.GetString("DisplayName_Get", resourceCulture);
            }
        }
        
        public static string DisplayName_GetTags {
            get {
                return ResourceManager.GetString("DisplayName_GetTags", resourceCulture);
            }
        }
        
        public static string DisplayName_Grpc {
            get {
                return ResourceManager.GetString("DisplayName_Grpc", resourceCulture);
            }
        }
        
        public static string DisplayName_Host {
            get {
                return ResourceManager.GetString("DisplayName_Host", resourceCulture);
            }
        }
        
        public static string DisplayName_HttpProtobuf {
            get {
                return ResourceManager.GetString("DisplayName_HttpProtobuf", resourceCulture);
            }
        }
        
        public static string DisplayName_Id {
            get {
                return ResourceManager.GetString("DisplayName_Id", resourceCulture);
            }
        }
        
        public static string DisplayName_Input {
            get {
                return ResourceManager.GetString("DisplayName_Input", resourceCulture);
            }
        }
        
        public static string DisplayName_Job {
            get {
                return ResourceManager.GetString("DisplayName_Job", resourceCulture);
            }
        }
        
        public static string DisplayName_Key {
            get {
                return ResourceManager.GetString("DisplayName_Key", resourceCulture);
            }
        }
        
        public static string DisplayName_Log {
            get {
                return ResourceManager.GetString("DisplayName_Log", resourceCulture);
            }
        }
        
        public static string DisplayName_LogLevel {
            get {
                return ResourceManager.GetString("DisplayName_LogLevel", resourceCulture);
            }
        }
        
        public static string DisplayName_ManualPort {
            get {
                return ResourceManager.GetString("DisplayName_ManualPort", resourceCulture);
            }
        }
        
        public static string DisplayName_ManualPortSpecified {
            get {
                return ResourceManager.GetString("DisplayName_ManualPortSpecified", resourceCulture);
            }
        }
        
        public static string DisplayName_Metrics {
            get {
                return ResourceManager.GetString("DisplayName_Metrics", resourceCulture);
            }
        }
        
        public static string DisplayName_Name {
            get {
                return ResourceManager.GetString("DisplayName_Name", resourceCulture);
            }
        }
        
        public static string DisplayName_Open {
            get {
                return ResourceManager.GetString("DisplayName_Open", resourceCulture);
            }
        }
        
        public static string DisplayName_Option {
            get {
                return ResourceManager.GetString("DisplayName_Option", resourceCulture);
            }
        }
        
        public static string DisplayName_Output {
            get {
                return ResourceManager.GetString("DisplayName_Output", resourceCulture);
            }
        }
        
        public static string DisplayName_Port {
            get {
                return ResourceManager.GetString("DisplayName_Port", resourceCulture);
            }
        }
        
        public static string DisplayName_Property {
            get {
                return ResourceManager.GetString("DisplayName_Property", resourceCulture);
            }
        }
        
        public static string DisplayName_Protocol {
            get {
                return ResourceManager.GetString("DisplayName_Protocol", resourceCulture);
            }
        }
        
        public static string DisplayName_ProviderId {
            get {
                return ResourceManager.GetString("DisplayName_ProviderId", resourceCulture);
            }
        }
        
        public static string DisplayName_ProxyAddressSetting {
            get {
                return ResourceManager.GetString("DisplayName_ProxyAddressSetting", resourceCulture);
            }
        }
        
        public static string DisplayName_ProxySetting {
            get {
                return ResourceManager.GetString("DisplayName_ProxySetting", resourceCulture);
            }
        }
        
        public static string DisplayName_Read {
            get {
                return ResourceManager.GetString("DisplayName_Read", resourceCulture);
            }
        }
        
        public static string DisplayName_Remove {
            get {
                return ResourceManager.GetString("DisplayName_Remove", resourceCulture);
            }
        }
        
        public static string DisplayName_Restart {
            get {
                return ResourceManager.GetString("DisplayName_Restart", resourceCulture);
            }
        }
        
        public static string DisplayName_Result {
            get {
                return ResourceManager.GetString("DisplayName_Result", resourceCulture);
            }
        }
        
        public static string DisplayName_Set {
            get {
                return ResourceManager.GetString("DisplayName_Set", resourceCulture);
            }
        }
        
        public static string DisplayName_Setting {
            get {
                return ResourceManager.GetString("DisplayName_Setting", resourceCulture);
            }
        }
        
        public static string DisplayName_ShowSettingDialog {
            get {
                return ResourceManager.GetString("DisplayName_ShowSettingDialog", resourceCulture);
            }
        }
        
        public static string DisplayName_Start {
            get {
                return ResourceManager.GetString("DisplayName_Start", resourceCulture);
            }
        }
        
        public static string DisplayName_Stop {
            get {
                return ResourceManager.GetString("DisplayName_Stop", resourceCulture);
            }
        }
        
        public static string DisplayName_Stream {
            get {
                return ResourceManager.GetString("DisplayName_Stream", resourceCulture);
            }
        }
        
        public static string DisplayName_Tag {
            get {
                return ResourceManager.GetString("DisplayName_Tag", resourceCulture);
            }
        }
        
        public static string DisplayName_TelemetryProtocol {
            get {
                return ResourceManager.GetString("DisplayName_TelemetryProtocol", resourceCulture);
            }
        }
        
        public static string DisplayName_TelemetrySetting {
            get {
                return ResourceManager.GetString("DisplayName_TelemetrySetting", resourceCulture);
            }
        }
        
        public static string DisplayName_TelemetryURI {
            get {
                return ResourceManager.GetString("DisplayName_TelemetryURI", resourceCulture);
            }
        }
        
        public static string DisplayName_Trace {
            get {
                return ResourceManager.GetString("DisplayName_Trace", resourceCulture);
            }
        }
        
        public static string DisplayName_Type {
            get {
                return ResourceManager.GetString("DisplayName_Type", resourceCulture);
            }
        }
        
        public static string DisplayName_URISetting {
            get {
                return ResourceManager.GetString("DisplayName_URISetting", resourceCulture);
            }
        }
        
        public static string DisplayName_UseNoProxy {
            get {
                return ResourceManager.GetString("DisplayName_UseNoProxy", resourceCulture);
            }
        }
        
        public static string DisplayName_UseSpecifiedProxy {
            get {
                return ResourceManager.GetString("DisplayName_UseSpecifiedProxy", resourceCulture);
            }
        }
        
        public static string DisplayName_UseSystemProxy {
            get {
                return ResourceManager.GetString("DisplayName_UseSystemProxy", resourceCulture);
            }
        }
        
        public static string DisplayName_Value {
            get {
                return ResourceManager.GetString("DisplayName_Value", resourceCulture);
            }
        }
        
        public static string DisplayName_ValueType {
            get {
                return ResourceManager.GetString("DisplayName_ValueType", resourceCulture);
            }
        }
        
        public static string DisplayName_Variable {
            get {
                return ResourceManager.GetString("DisplayName_Variable", resourceCulture);
            }
        }
        
        public static string DisplayName_Variable_Value {
            get {
                return ResourceManager.GetString("DisplayName_Variable_Value", resourceCulture);
            }
        }
        
        public static string DisplayName_Version {
            get {
                return ResourceManager.GetString("DisplayName_Version", resourceCulture);
            }
        }
        
        public static string DisplayName_Write {
            get {
                return ResourceManager.GetString("DisplayName_Write", resourceCulture);
            }
        }
        
        public static string Flag_PortAutoAllocate {
            get {
                return ResourceManager.GetString("Flag_PortAutoAllocate", resourceCulture);
            }
        }
        
        public static string Flag_SpecifyCertificate {
            get {
                return ResourceManager.GetString("Flag_SpecifyCertificate", resourceCulture);
            }
        }
        
        public static string Flag_ThreadSafeMode {
            get {
                return ResourceManager.GetString("Flag_ThreadSafeMode", resourceCulture);
            }
        }
        
        public static string Flag_UseRemoteEngineTelemetrySetting {
            get {
                return ResourceManager.GetString("Flag_UseRemoteEngineTelemetrySetting", resourceCulture);
            }
        }
        
        public static string Flag_WithArgument {
            get {
                return ResourceManager.GetString("Flag_WithArgument", resourceCulture);
            }
        }
        
        public static string Label_FileSize {
            get {
                return ResourceManager.GetString("Label_FileSize", resourceCulture);
            }
        }
        
        public static string Label_StartPosition {
            get {
                return ResourceManager.GetString("Label_StartPosition", resourceCulture);
            }
        }
        
        public static string Message_CannnotConnectToRemoteEngine {
            get {
                return ResourceManager.GetString("Message_CannnotConnectToRemoteEngine", resourceCulture);
            }
        }
        
        public static string Message_ExceptionFixedText {
            get {
                return ResourceManager.GetString("Message_ExceptionFixedText", resourceCulture);
            }
        }
        
        public static string Message_FailedToCloseFile {
            get {
                return ResourceManager.GetString("Message_FailedToCloseFile", resourceCulture);
            }
        }
        
        public static string Message_FailedToCloseStream {
            get {
                return ResourceManager.GetString("Message_FailedToCloseStream", resourceCulture);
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
        
        public static string Message_FailedToExecuteCommand {
            get {
                return ResourceManager.GetString("Message_FailedToExecuteCommand", resourceCulture);
            }
        }
        
        public static string Message_FailedToFormatException {
            get {
                return ResourceManager.GetString("Message_FailedToFormatException", resourceCulture);
            }
        }
        
        public static string Message_FailedToGetTags {
            get {
                return ResourceManager.GetString("Message_FailedToGetTags", resourceCulture);
            }
        }
        
        public static string Message_FailedToGetTagsInSetProperty {
            get {
                return ResourceManager.GetString("Message_FailedToGetTagsInSetProperty", resourceCulture);
            }
        }
        
        public static string Message_FailedToJsonConvert {
            get {
                return ResourceManager.GetString("Message_FailedToJsonConvert", resourceCulture);
            }
        }
        
        public static string Message_FailedToOpenFile {
            get {
                return ResourceManager.GetString("Message_FailedToOpenFile", resourceCulture);
            }
        }
        
        public static string Message_FailedToOpenStream {
            get {
                return ResourceManager.GetString("Message_FailedToOpenStream", resourceCulture);
            }
        }
        
        public static string Message_FailedToReadFile {
            get {
                return ResourceManager.GetString("Message_FailedToReadFile", resourceCulture);
            }
        }
        
        public static string Message_FailedToReadJobOutput {
            get {
                return ResourceManager.GetString("Message_FailedToReadJobOutput", resourceCulture);
            }
        }
        
        public static string Message_FailedToReadStream {
            get {
                return ResourceManager.GetString("Message_FailedToReadStream", resourceCulture);
            }
        }
        
        public static string Message_FailedToReadVariable {
            get {
                return ResourceManager.GetString("Message_FailedToReadVariable", resourceCulture);
            }
        }
        
        public static string Message_FailedToRestartConnection {
            get {
                return ResourceManager.GetString("Message_FailedToRestartConnection", resourceCulture);
            }
        }
        
        public static string Message_FailedToRestartRemoteEngine {
            get {
                return ResourceManager.GetString("Message_FailedToRestartRemoteEngine", resourceCulture);
            }
        }
        
        public static string Message_FailedToSetTags {
            get {
                return ResourceManager.GetString("Message_FailedToSetTags", resourceCulture);
            }
        }
        
        public static string Message_FailedToStartJob {
            get {
                return ResourceManager.GetString("Message_FailedToStartJob", resourceCulture);
            }
        }
        
        public static string Message_FailedToStopJob {
            get {
                return ResourceManager.GetString("Message_FailedToStopJob", resourceCulture);
            }
        }
        
        public static string Message_FailedToWriteVariable {
            get {
                return ResourceManager.GetString("Message_FailedToWriteVariable", resourceCulture);
            }
        }
        
        public static string Message_InvalidORiN3ObjectOption {
            get {
                return ResourceManager.GetString("Message_InvalidORiN3ObjectOption", resourceCulture);
            }
        }
        
        public static string Message_NumberOfOptionKeysExceeded {
            get {
                return ResourceManager.GetString("Message_NumberOfOptionKeysExceeded", resourceCulture);
            }
        }
        
        public static string Message_OnReadingStream {
            get {
                return ResourceManager.GetString("Message_OnReadingStream", resourceCulture);
            }
        }
        
        public static string Message_OnReadStream {
            get {
                return ResourceManager.GetString("Message_OnReadStream", resourceCulture);
            }
        }
        
        public static string Message_StoppedToReadStream {
            get {
                return ResourceManager.GetString("Message_StoppedToReadStream", resourceCulture);
            }
        }
        
        public static string Mssage_FailedToOverflowException {
            get {
                return ResourceManager.GetString("Mssage_FailedToOverflowException", resourceCulture);
            }
        }
        
        public static string ToolItem_StartAutoScroll {
            get {
                return ResourceManager.GetString("ToolItem_StartAutoScroll", resourceCulture);
            }
        }
        
        public static string ToolItem_StopAutoScroll {
            get {
                return ResourceManager.GetString("ToolItem_StopAutoScroll", resourceCulture);
            }
        }
        
        public static string ToolTipMessage_EndPoint_ProxyAddress {
            get {
                return ResourceManager.GetString("ToolTipMessage_EndPoint_ProxyAddress", resourceCulture);
            }
        }
        
        public static string ToolTipMessage_EndPoint_ProxySetting {
            get {
                return ResourceManager.GetString("ToolTipMessage_EndPoint_ProxySetting", resourceCulture);
            }
        }
        
        public static string Watermark_TelemetryURI {
            get {
                return ResourceManager.GetString("Watermark_TelemetryURI", resourceCulture);
            }
        }
    }
}
