/*
 * Atmosphere kinds as bytes, from None at zero to Helium at ten.
 */
namespace PriroLin.Common.PlanetaryData;

public enum AtmosphereType : byte
{
	None = 0,
	Methane = 1,
	CarbonDioxide = 2,
	Nitrogen = 3,
	Hydrogen = 4,
	Oxygen = 5,
	Chlorine = 6,
	Ammonia = 7,
	SulfuricAcid = 8,
	NobleGases = 9,
	Helium = 10,
}
