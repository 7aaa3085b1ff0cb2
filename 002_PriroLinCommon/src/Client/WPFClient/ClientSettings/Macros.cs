using PriroLin.Common.Resources.Text;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PriroLin.Common.Client.WPFClient.ClientSettings
{
    /// <summary>
    /// This class is a wrapper over all the macro settings.
    /// </summary>
    public class Macros : BindableUpdater<Macros>
    {
        /// <summary>Macros.</summary>
        private const string GroupNameMacros = "Macros_GroupName_Macros";

        /// <summary>The backing variable for the first macro.</summary>
        private string _macro1 = string.Empty;
        /// <summary>The backing variable for the second macro.</summary>
        private string _macro2 = string.Empty;
        /// <summary>The backing variable for the third macro.</summary>
        private string _macro3 = string.Empty;
        /// <summary>The backing variable for the fourth macro.</summary>
        private string _macro4 = string.Empty;
        /// <summary>The backing variable for the fifth macro.</summary>
        private string _macro5 = string.Empty;
        /// <summary>The backing variable for the sixth macro.</summary>
        private string _macro6 = string.Empty;
        /// <summary>The backing variable for the seventh macro.</summary>
        private string _macro7 = string.Empty;
        /// <summary>The backing variable for the eight macro.</summary>
        private string _macro8 = string.Empty;
        /// <summary>The backing variable for the ninth macro.</summary>
        private string _macro9 = string.Empty;
        /// <summary>The backing variable for the tenth macro.</summary>
        private string _macro10 = string.Empty;
        /// <summary>The backing variable for the 11th macro.</summary>
        private string _macro11 = string.Empty;
        /// <summary>The backing variable for the 12th macro.</summary>
        private string _macro12 = string.Empty;

        /// <summary>The identifier of the macro set.</summary>
        public int Id { get; set; } = 1;

        /// <summary>The first macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro1_Description))]
        public string Macro1
        {
            // Getters never return null, because each setter below replaces null with an empty
            // string.
            get => _macro1;
            set
            {
                // Null becomes empty, so a missing value stored in the database reads back as an
                // empty macro.
                _macro1 = value ?? string.Empty;
                // Raised on every assignment, even when the value is unchanged, including each
                // property set by Update.
                NotifyPropertyChanged();
            }
        }

        /// <summary>The second macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro2_Description))]
        public string Macro2
        {
            get => _macro2;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro2 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The third macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro3_Description))]
        public string Macro3
        {
            get => _macro3;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro3 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The fourth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro4_Description))]
        public string Macro4
        {
            get => _macro4;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro4 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The fifth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro5_Description))]
        public string Macro5
        {
            get => _macro5;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro5 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The sixth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro6_Description))]
        public string Macro6
        {
            get => _macro6;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro6 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The seventh macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro7_Description))]
        public string Macro7
        {
            get => _macro7;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro7 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The eighth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro8_Description))]
        public string Macro8
        {
            get => _macro8;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro8 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The ninth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro9_Description))]
        public string Macro9
        {
            get => _macro9;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro9 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The tenth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro10_Description))]
        public string Macro10
        {
            get => _macro10;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro10 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>The eleventh macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro11_Description))]
        public string Macro11
        {
            get => _macro11;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro11 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }
        /// <summary>The twelfth macro.</summary>
        [Display(ResourceType = typeof(Strings), GroupName = GroupNameMacros, Description = nameof(Strings.Macros_Macro12_Description))]
        public string Macro12
        {
            get => _macro12;
            set
            {
                // Same null-to-empty rule as Macro1.
                _macro12 = value ?? string.Empty;
                NotifyPropertyChanged();
            }
        }
    }
}
