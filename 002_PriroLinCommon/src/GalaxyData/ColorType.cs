/*
 * Colour categories as bytes. Each carries a Display Name key resolved against the Strings
 * resource, so a DataAnnotations-aware UI can show a localised label.
 */
using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.GalaxyData;

public enum ColorType : byte
{
    [Display( ResourceType = typeof(Strings), Name = "Star")]
    Star = 0,
    [Display( ResourceType = typeof(Strings), Name = "Ship")]
    Ship = 1,
    [Display( ResourceType = typeof(Strings), Name = "Team")]
    Team = 2,
    [Display( ResourceType = typeof(Strings), Name = "MapLineWithEnds")]
    MapLineWithEnds = 3,
    [Display( ResourceType = typeof(Strings), Name = "MapLineWithoutEnds")]
    MapLineWithoutEnds = 4,
}
