using PriroLin.Common.Client.WPFClient.ClientSettings;
using PriroLin.Common.Resources.Text;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PriroLin.Common.Client.WPFClient.ClientSettings
{
    /// <summary>
    /// This class is the preferences that are set in Settings that apply to the client.
    /// </summary>
    public class Preferences : BindableUpdater<Preferences>
    {
        /// <summary>Usability Group Name</summary>
        private const string GroupNameUsability = "Preferences_GroupName_Usability";
        /// <summary>Display Group Name</summary>
        private const string GroupNameDisplay = "Preferences_GroupName_Display";
        /// <summary>Data Group Name</summary>
        private const string GroupNameData = "Preferences_GroupName_Data";

        /// <summary>The backing variable for the right panel clear delay.</summary>
        private int _rightPanelClearDelay = 30;
        /// <summary>The backing variable for whether the client should automatically approve redline purchases.</summary>
        private bool _autoApproveRedline;
        /// <summary>The backing variable for whether the client should automatically approve hyperspace jumps.</summary>
        private bool _autoApproveHyperspaceJump;
        /// <summary>The backing variable for whether the client's chat window should start with command being focused.</summary>
        private bool _startWithCommandFocused;
        /// <summary>The backing variable for whether the client's chat window should display timestamps.</summary>
        private bool _useTimestamps;
        /// <summary>The backing variable for whether the client's chat window should use spell check.</summary>
        private bool _useSpellCheck;
        /// <summary>The backing variable for what layout the client's display should use.</summary>
        private DisplayLayout _layout = DisplayLayout.Widescreen;
        /// <summary>The backing variable for the amount of frames the client should target per second.</summary>
        private int _desiredAnimationFPS = 20;
        /// <summary>The backing variable for whether the client's province map should have lines.</summary>
        private bool _drawLinesOnProvinceMap;
        /// <summary>The backing variable for whether the client should apply alpha highlights.</summary>
        private bool _useAlphaHighlights;
        /// <summary>The backing variable for whether the client should disable animation.</summary>
        private bool _disableAnimation;
        /// <summary>The backing variable for whether the client's flight view should have the background disabled.</summary>
        private bool _disableFlightViewBackground;
        /// <summary>The backing variable for whether the client's UI scaling should be disabled.</summary>
        private bool _disableUIScaling;
        /// <summary>The backing variable for whether the client's backgrounds should be stretched.</summary>
        private bool _stretchClientBackgrounds;
        /// <summary>The backing variable for whether the client's galaxy map's backgrounds should be stretched.</summary>
        private bool _stretchGalaxyMapBackground;
        /// <summary>The backing variable for whether the client's province map's backgrounds should be stretched.</summary>
        private bool _stretchProvMapBackground;
        /// <summary>The backing variable for the opacity of the background.</summary>
        private double _backgroundOpacity = 1.0;
        /// <summary>The backing variable for whether the client should automatically log the chat.</summary>
        private bool _autoLogChat;
        /// <summary>The backing variable for whether the client should automatically log the info.</summary>
        private bool _autoLogInfo;
        /// <summary>The backing variable for whether the client should use the game folder for data.</summary>
        private bool _useGameFolderForData;

        /// <summary>The identifier of the preferences.</summary>
        public int Id { get; set; } = 1;

        /// <summary>The delay before automatically clearing the right pane.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 1, Description = nameof(Strings.Preferences_RightPanelClearDelay_Description))]
        public int RightPanelClearDelay
        {
            // Defaults to 30 when no stored row exists. The setter stores any value, including
            // zero or negative numbers.
            get => _rightPanelClearDelay;
            set
            {
                // No range check is applied, so consumers of this value must handle whatever is
                // stored.
                _rightPanelClearDelay = value;
                // Raised on every assignment, even when the value is unchanged.
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether redline purchases should be automatically approved.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 2, Description = nameof(Strings.Preferences_AutoApproveRedline_Description))]
        public bool AutoApproveRedline
        {
            get => _autoApproveRedline;
            set
            {
                _autoApproveRedline = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether hyperspace jumps should be automatically approved.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 3, Description = nameof(Strings.Preferences_AutoApproveHyperspaceJump_Description))]
        public bool AutoApproveHyperspaceJump
        {
            get => _autoApproveHyperspaceJump;
            set
            {
                _autoApproveHyperspaceJump = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the command box on the chat window should start with focus.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 4, Description = nameof(Strings.Preferences_StartWithCommandFocused_Description))]
        public bool StartWithCommandFocused
        {
            get => _startWithCommandFocused;
            set
            {
                _startWithCommandFocused = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether timestamps should be displayed in chat.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 5, Description = nameof(Strings.Preferences_UseTimestamps_Description))]
        public bool UseTimestamps
        {
            get => _useTimestamps;
            set
            {
                _useTimestamps = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether spell check is used in chat.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameUsability, Order = 6, Description = nameof(Strings.Preferences_UseSpellCheck_Description))]
        public bool UseSpellCheck
        {
            get => _useSpellCheck;
            set
            {
                _useSpellCheck = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The proportions to display the client's contents in.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 1, Description = nameof(Strings.Preferences_Layout_Description))]
        public DisplayLayout Layout
        {
            // Defaults to Widescreen. Any enum value, including undefined numeric ones, is stored
            // as given.
            get => _layout;
            set
            {
                _layout = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The number of frames to display a second.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 2, Description = nameof(Strings.Preferences_DesiredAnimationFPS_Description))]
        public int DesiredAnimationFPS
        {
            // Defaults to 20. Zero or negative values are accepted here, so any code that divides
            // by this must guard against them.
            get => _desiredAnimationFPS;
            set
            {
                // No range check is applied before the value is stored.
                _desiredAnimationFPS = value;
                NotifyPropertyChanged();
            }
        }
       
        /// <summary>Whether the province map should have lines drawn on it.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 3, Description = nameof(Strings.Preferences_DrawLinesOnProvinceMap_Description))]
        public bool DrawLinesOnProvinceMap
        {
            get => _drawLinesOnProvinceMap;
            set
            {
                _drawLinesOnProvinceMap = value;
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>Whether alpha highlights should be used.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 4, Description = nameof(Strings.Preferences_UseAlphaHighlights_Description))]
        public bool UseAlphaHighlights
        {
            get => _useAlphaHighlights;
            set
            {
                _useAlphaHighlights = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether animation sequences should be disabled.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 5, Description = nameof(Strings.Preferences_DisableAnimation_Description))]
        public bool DisableAnimation
        {
            get => _disableAnimation;
            set
            {
                _disableAnimation = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the in-flight background should be disabled.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 6, Description = nameof(Strings.Preferences_DisableFlightViewBackground_Description))]
        public bool DisableFlightViewBackground
        {
            get => _disableFlightViewBackground;
            set
            {
                _disableFlightViewBackground = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client menus should have the scaling disabled.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 7, Description = nameof(Strings.Preferences_DisableUIScaling_Description))]
        public bool DisableUIScaling
        {
            get => _disableUIScaling;
            set
            {
                _disableUIScaling = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client menus should have their backgrounds stretched.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 8, Description = nameof(Strings.Preferences_StretchClientBackgrounds_Description))]
        public bool StretchClientBackgrounds
        {
            get => _stretchClientBackgrounds;
            set
            {
                _stretchClientBackgrounds = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client galaxy map should have its backgrounds stretched.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 9, Description = nameof(Strings.Preferences_StretchGalaxyMapBackground_Description))]
        public bool StretchGalaxyMapBackground
        {
            get => _stretchGalaxyMapBackground;
            set
            {
                _stretchGalaxyMapBackground = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client province map should have its backgrounds stretched.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 10, Description = nameof(Strings.Preferences_StretchProvMapBackground_Description))]
        public bool StretchProvMapBackground
        {
            get => _stretchProvMapBackground;
            set
            {
                _stretchProvMapBackground = value;
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>The opacity of the background.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameDisplay, Order = 111, Description = nameof(Strings.Preferences_BackgroundOpacity_Description))]
        public double BackgroundOpacity
        {
            // Defaults to 1.0. Values outside 0 to 1 are not clamped here.
            get => _backgroundOpacity;
            set
            {
                // Stored as given. Because the Display Order on this property is 111, it sorts
                // after the Display properties numbered 1 to 10.
                _backgroundOpacity = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client should automatically log the chat.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameData, Order = 1, Description = nameof(Strings.Preferences_AutoLogChat_Description))]
        public bool AutoLogChat
        {
            get => _autoLogChat;
            set
            {
                _autoLogChat = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client should automatically log the info.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameData, Order = 2, Description = nameof(Strings.Preferences_AutoLogInfo_Description))]
        public bool AutoLogInfo
        {
            get => _autoLogInfo;
            set
            {
                _autoLogInfo = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Whether the client should use the game folder for data.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameData, Order = 3, Description = nameof(Strings.Preferences_UseGameFolderForData_Description))]
        public bool UseGameFolderForData
        {
            // Read by Settings.Initialize to choose which database to load, and by Settings.Save
            // to decide whether to write to a second location.
            get => _useGameFolderForData;
            set
            {
                // Changing this alone moves nothing. The data is only copied to the new location
                // on the next Settings.Save.
                _useGameFolderForData = value;
                NotifyPropertyChanged();
            }
        }
    }
}
