namespace PriroLin.Client.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.tcp://alpha.gameserver.example:8324/FlightService/")]
        public string FlightServiceAddress {
            get {
                return ((string)(this["FlightServiceAddress"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int RightPanelClearDelay {
            get {
                return ((int)(this["RightPanelClearDelay"]));
            }
            set {
                this["RightPanelClearDelay"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoApproveRedline {
            get {
                return ((bool)(this["AutoApproveRedline"]));
            }
            set {
                this["AutoApproveRedline"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseAlphaHighlights {
            get {
                return ((bool)(this["UseAlphaHighlights"]));
            }
            set {
                this["UseAlphaHighlights"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseSpellCheck {
            get {
                return ((bool)(this["UseSpellCheck"]));
            }
            set {
                this["UseSpellCheck"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableFlightViewBackground {
            get {
                return ((bool)(this["DisableFlightViewBackground"]));
            }
            set {
                this["DisableFlightViewBackground"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseTimestamps {
            get {
                return ((bool)(this["UseTimestamps"]));
            }
            set {
                this["UseTimestamps"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StretchClientBackgrounds {
            get {
                return ((bool)(this["StretchClientBackgrounds"]));
            }
            set {
                this["StretchClientBackgrounds"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double BackgroundOpacity {
            get {
                return ((double)(this["BackgroundOpacity"]));
            }
            set {
                this["BackgroundOpacity"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StretchGalaxyMapBackground {
            get {
                return ((bool)(this["StretchGalaxyMapBackground"]));
            }
            set {
                this["StretchGalaxyMapBackground"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StretchProvMapBackground {
            get {
                return ((bool)(this["StretchProvMapBackground"]));
            }
            set {
                this["StretchProvMapBackground"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PredictMovement {
            get {
                return ((bool)(this["PredictMovement"]));
            }
            set {
                this["PredictMovement"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("aba,aft,att,bas,cle,des,dly,dry,dum,end,est,fir,fly,for,fre,hel,imp,inv,loa,l" +
            "oc,mis,mut,nav,occ,por,pro,prt,rad,sal,sco,sea,sen,shi,stb,sur,syn,tar,tor,tra,t" +
            "un,unm,use,war,who,rec,sta,inf,deb,gal,rul,cls,calc,prov")]
        public string CustomDictionaryWords {
            get {
                return ((string)(this["CustomDictionaryWords"]));
            }
            set {
                this["CustomDictionaryWords"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoLogChat {
            get {
                return ((bool)(this["AutoLogChat"]));
            }
            set {
                this["AutoLogChat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoLogInfo {
            get {
                return ((bool)(this["AutoLogInfo"]));
            }
            set {
                this["AutoLogInfo"] = value;
            }
        }
    }
}
