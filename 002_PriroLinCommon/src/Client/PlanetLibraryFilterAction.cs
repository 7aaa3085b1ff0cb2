/*
 * Comparison a planet library filter applies; every member except NotSelected takes its label from
 * Strings, while NotSelected shows an empty label.
 */
using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.Client;

public enum PlanetLibraryFilterAction
{
    [Display(Name = "")] NotSelected,

    [Display(ResourceType = typeof(Strings), Name = "GreaterThanOrEqualTo")]
    GreaterThanOrEqualTo,

    [Display(ResourceType = typeof(Strings), Name = "LessThanOrEqualTo")]
    LessThanOrEqualTo,

    [Display(ResourceType = typeof(Strings), Name = "EqualTo")]
    EqualTo,

    [Display(ResourceType = typeof(Strings), Name = "NotEqualTo")]
    NotEqualTo
}
