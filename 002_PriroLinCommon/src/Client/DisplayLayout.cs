/*
 * Names the two screen layouts; each Display attribute points to localized text in Strings.
 */
using PriroLin.Common.Resources.Text;
using System.ComponentModel.DataAnnotations;

namespace PriroLin.Common.Client;

public enum DisplayLayout
{
    /// <summary>
    /// Numbering starts at 1, so a default of 0 names no layout.
    /// </summary>
    [Display(ResourceType = typeof(Strings), Name = "DisplayLayout_Original_Name", Description = "DisplayLayout_Original_Description")]
    Original = 1,

    [Display(ResourceType = typeof(Strings), Name = "DisplayLayout_Widescreen_Name", Description = "DisplayLayout_Widescreen_Description")]
    Widescreen = 2
}
