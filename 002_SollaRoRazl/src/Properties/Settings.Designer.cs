namespace SollaRo.Razl.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        public global::SollaRo.Razl.Settings.RazlSettings Razl {
            get {
                return ((global::SollaRo.Razl.Settings.RazlSettings)(this["Razl"]));
            }
            set {
                this["Razl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double FieldEditorTop {
            get {
                return ((double)(this["FieldEditorTop"]));
            }
            set {
                this["FieldEditorTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double FieldEditorLeft {
            get {
                return ((double)(this["FieldEditorLeft"]));
            }
            set {
                this["FieldEditorLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double FieldEditorWidth {
            get {
                return ((double)(this["FieldEditorWidth"]));
            }
            set {
                this["FieldEditorWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double FieldEditorHeight {
            get {
                return ((double)(this["FieldEditorHeight"]));
            }
            set {
                this["FieldEditorHeight"] = value;
            }
        }
    }
}
