/*
 * One planet library filter: its entered value and whether it is valid.
 */
namespace PriroLin.Common.Client;

public interface IPlanetLibraryFilter
{
    bool IsValid { get; set; }
    string Value { get; }
}
