/*
 * Exposes the settings file as typed properties, each read by key through ApplicationSettingsBase
 * and falling back to its DefaultSettingValue when the file gives none. The five
 * application-scoped strings have only getters, so they cannot be changed through this class at
 * run time; userSettingsUpgrade is per user, writable and starts as True.
 */
namespace SelneVel {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class LansarenSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so its indexer can be used from several threads; Default
        /// hands out this one wrapper every time.
        /// </summary>
        private static LansarenSettings defaultInstance = ((LansarenSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LansarenSettings())));
        
        public static LansarenSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pajek")]
        public string pollBaseName {
            get {
                // The key must equal the setting's name; a mismatch is not caught when building
                // and only fails when the property is read.
                return ((string)(this["pollBaseName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Anketa")]
        public string scriptAnketaName {
            get {
                return ((string)(this["scriptAnketaName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelneVel")]
        public string DatabaseDSN {
            get {
                return ((string)(this["DatabaseDSN"]));
            }
        }
        
        /// <summary>
        /// UID and PWD default to the empty string, not null.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DatabaseUID {
            get {
                return ((string)(this["DatabaseUID"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DatabasePWD {
            get {
                return ((string)(this["DatabasePWD"]));
            }
        }
        
        /// <summary>
        /// User-scoped, so a value set here is kept apart for each user and is written only when
        /// the settings are saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool userSettingsUpgrade {
            get {
                // The text "True" from the default is turned into a bool by the settings system
                // before this cast.
                return ((bool)(this["userSettingsUpgrade"]));
            }
            set {
                this["userSettingsUpgrade"] = value;
            }
        }
    }
}
