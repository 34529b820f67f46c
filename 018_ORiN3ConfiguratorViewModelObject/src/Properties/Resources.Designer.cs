namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ButtonAdd {
            get {
                return ResourceManager.GetString("ButtonAdd", resourceCulture);
            }
        }
        
        public static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }
        
        public static string ButtonDelete {
            get {
                return ResourceManager.GetString("ButtonDelete", resourceCulture);
            }
        }
        
        public static string ButtonMoveDown {
            get {
                return ResourceManager.GetString("ButtonMoveDown", resourceCulture);
            }
        }
        
        public static string ButtonMoveUp {
            get {
                return ResourceManager.GetString("ButtonMoveUp", resourceCulture);
            }
        }
        
        public static string ButtonReset {
            get {
                return ResourceManager.GetString("ButtonReset", resourceCulture);
            }
        }
        
        public static string Context_Menu_Copy {
            get {
                return ResourceManager.GetString("Context_Menu_Copy", resourceCulture);
            }
        }
        
        public static string Description_EmptyData {
            get {
                return ResourceManager.GetString("Description_EmptyData", resourceCulture);
            }
        }
        
        public static string DisplayName_AddElement {
            get {
                return ResourceManager.GetString("DisplayName_AddElement", resourceCulture);
            }
        }
        
        public static string DisplayName_AddObjectDialog {
            get {
                return ResourceManager.GetString("DisplayName_AddObjectDialog", resourceCulture);
            }
        }
        
        public static string DisplayName_AddProviderDialog {
            get {
                return ResourceManager.GetString("DisplayName_AddProviderDialog", resourceCulture);
            }
        }
        
        public static string DisplayName_ArgumentEditor {
            get {
                return ResourceManager.GetString("DisplayName_ArgumentEditor", resourceCulture);
            }
        }
        
        public static string DisplayName_Cancel {
            get {
                return ResourceManager.GetString("DisplayName_Cancel", resourceCulture);
            }
        }
        
        public static string DisplayName_Default {
            get {
                return ResourceManager.GetString("DisplayName_Default", resourceCulture);
            }
        }
        
        public static string DisplayName_Edit {
            get {
                return ResourceManager.GetString("DisplayName_Edit", resourceCulture);
            }
        }
        
        public static string DisplayName_Name {
            get {
                return ResourceManager.GetString("DisplayName_Name", resourceCulture);
            }
        }
        
        public static string DisplayName_ObjectArrayEditor {
            get {
                return ResourceManager.GetString("DisplayName_ObjectArrayEditor", resourceCulture);
            }
        }
        
        public static string DisplayName_ObjectEditor {
            get {
                return ResourceManager.GetString("DisplayName_ObjectEditor", resourceCulture);
            }
        }
        
        public static string DisplayName_Ok {
            get {
                return ResourceManager.GetString("DisplayName_Ok", resourceCulture);
            }
        }
        
        public static string DisplayName_ProviderDefined {
            get {
                return ResourceManager.GetString("DisplayName_ProviderDefined", resourceCulture);
            }
        }
        
        public static string DisplayName_Remove {
            get {
                return ResourceManager.GetString("DisplayName_Remove", resourceCulture);
            }
        }
        
        public static string DisplayName_TagEditor {
            get {
                return ResourceManager.GetString("DisplayName_TagEditor", resourceCulture);
            }
        }
        
        public static string DisplayName_Type {
            get {
                return ResourceManager.GetString("DisplayName_Type", resourceCulture);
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
        
        public static string Flag_DisplayDefaultObjects {
            get {
                return ResourceManager.GetString("Flag_DisplayDefaultObjects", resourceCulture);
            }
        }
        
        public static string GridHeader_Description {
            get {
                return ResourceManager.GetString("GridHeader_Description", resourceCulture);
            }
        }
        
        public static string GridHeader_Key {
            get {
                return ResourceManager.GetString("GridHeader_Key", resourceCulture);
            }
        }
        
        public static string GridHeader_Name {
            get {
                return ResourceManager.GetString("GridHeader_Name", resourceCulture);
            }
        }
        
        public static string GridHeader_Value {
            get {
                return ResourceManager.GetString("GridHeader_Value", resourceCulture);
            }
        }
        
        public static string GridHeader_ValueType {
            get {
                return ResourceManager.GetString("GridHeader_ValueType", resourceCulture);
            }
        }
        
        public static string LoadingMessage {
            get {
                return ResourceManager.GetString("LoadingMessage", resourceCulture);
            }
        }
        
        public static string Message_FailedToExecuteCommand {
            get {
                return ResourceManager.GetString("Message_FailedToExecuteCommand", resourceCulture);
            }
        }
        
        public static string Message_FailedToReadOptionValue {
            get {
                return ResourceManager.GetString("Message_FailedToReadOptionValue", resourceCulture);
            }
        }
        
        public static string Message_InvalidJsonOption {
            get {
                return ResourceManager.GetString("Message_InvalidJsonOption", resourceCulture);
            }
        }
        
        public static string Message_InvalidORiN3ObjectOption {
            get {
                return ResourceManager.GetString("Message_InvalidORiN3ObjectOption", resourceCulture);
            }
        }
        
        public static string Message_InvalidValues {
            get {
                return ResourceManager.GetString("Message_InvalidValues", resourceCulture);
            }
        }
        
        public static string Message_InvalidValueType {
            get {
                return ResourceManager.GetString("Message_InvalidValueType", resourceCulture);
            }
        }
        
        public static string Message_JsonLengthExceeded {
            get {
                return ResourceManager.GetString("Message_JsonLengthExceeded", resourceCulture);
            }
        }
        
        public static string Message_NoChildObjects {
            get {
                return ResourceManager.GetString("Message_NoChildObjects", resourceCulture);
            }
        }
        
        public static string Message_NoProvidersToAdd {
            get {
                return ResourceManager.GetString("Message_NoProvidersToAdd", resourceCulture);
            }
        }
        
        public static string Message_NumberOfJsonKeysExceeded {
            get {
                return ResourceManager.GetString("Message_NumberOfJsonKeysExceeded", resourceCulture);
            }
        }
        
        public static string MessageAlreadyExistName {
            get {
                return ResourceManager.GetString("MessageAlreadyExistName", resourceCulture);
            }
        }
        
        public static string MessageFailedToGetProviderInfo {
            get {
                return ResourceManager.GetString("MessageFailedToGetProviderInfo", resourceCulture);
            }
        }
        
        public static string MessageMismatchRule {
            get {
                return ResourceManager.GetString("MessageMismatchRule", resourceCulture);
            }
        }
        
        public static string MessageMismatchType {
            get {
                return ResourceManager.GetString("MessageMismatchType", resourceCulture);
            }
        }
        
        public static string MessageTooBig {
            get {
                return ResourceManager.GetString("MessageTooBig", resourceCulture);
            }
        }
        
        public static string MessageTooSmall {
            get {
                return ResourceManager.GetString("MessageTooSmall", resourceCulture);
            }
        }
        
        public static string MessageValidName {
            get {
                return ResourceManager.GetString("MessageValidName", resourceCulture);
            }
        }
        
        public static string ObjectDisplayName_Author {
            get {
                return ResourceManager.GetString("ObjectDisplayName_Author", resourceCulture);
            }
        }
        
        public static string ObjectDisplayName_Description {
            get {
                return ResourceManager.GetString("ObjectDisplayName_Description", resourceCulture);
            }
        }
        
        public static string ObjectDisplayName_ProviderId {
            get {
                return ResourceManager.GetString("ObjectDisplayName_ProviderId", resourceCulture);
            }
        }
        
        public static string ObjectDisplayName_Type {
            get {
                return ResourceManager.GetString("ObjectDisplayName_Type", resourceCulture);
            }
        }
        
        public static string SearchPlaceHolder {
            get {
                return ResourceManager.GetString("SearchPlaceHolder", resourceCulture);
            }
        }
        
        public static string TitleOptionEditor {
            get {
                return ResourceManager.GetString("TitleOptionEditor", resourceCulture);
            }
        }
        
        public static string ToolTip_Add {
            get {
                return ResourceManager.GetString("ToolTip_Add", resourceCulture);
            }
        }
        
        public static string ToolTip_Remove {
            get {
                return ResourceManager.GetString("ToolTip_Remove", resourceCulture);
            }
        }
        
        public static string UnknownValue {
            get {
                return ResourceManager.GetString("UnknownValue", resourceCulture);
            }
        }
    }
}
