/*
 * What kind of object is selected, with None as zero.
 */
namespace PriroLin.Common.Client;

public enum SelectedItem : byte
{
    None,
    Star,
    Planet,
    Ship
}
