/*
 * Builds an immutable survey record of a planet from an IPlanet and its owner details. Both public
 * planet-based constructors chain into the private one, which copies the planet's identity, colony
 * name and population, then add owner fields afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// Details of a planet made available to users with surveying technology.
/// </summary>
[DataContract]
public sealed record SurveyGeneric : ISurveyGeneric
{
	#region Constructors

	/// <summary>
	/// Leaves every property at its default so values can be filled through the init setters.
	/// </summary>
	public SurveyGeneric()
	{
	}

	public SurveyGeneric(IPlanet planet, int ownerId)
		: this(planet)
	{
		// Runs after the chained constructor has copied the planet fields; the handle and team
		// fields stay empty here.
		OwnerId = ownerId;
	}

	public SurveyGeneric(IPlanet planet, int ownerId, string ownerHandle, int ownerTeamId, string ownerTeamHandle)
		: this(planet)
	{
		OwnerId = ownerId;
		OwnerHandle = ownerHandle;
		OwnerTeamId = ownerTeamId;
		OwnerTeamHandle = ownerTeamHandle;
	}

	/// <summary>
	/// planet and planet.Stat must be non-null; a missing UserSetting or Value only falls back to
	/// an empty name or zero population.
	/// </summary>
	private SurveyGeneric(IPlanet planet)
	{
		Star = planet.Stat.StarId;
		PlanetLetter = planet.Stat.PlanetLetter;
		PlanetId = planet.Stat.PlanetId;
		ColonyName = planet.UserSetting?.ColonyName ?? string.Empty;
		// Convert.ToInt64 rounds to the nearest whole number with ties to even, so 2.5 becomes 2
		// and 3.5 becomes 4.
		Population = Convert.ToInt64(planet.Value?.Population ?? 0);
	}

	#endregion

	#region ISurvey properties

	[DataMember(Order = 0)]
	public int Star { get; init; }
	[DataMember(Order = 1)]
	[Required]
	[MaxLength(1)]
	public string PlanetLetter { get; init; } = string.Empty;
	[DataMember(Order = 2)]
	[Required]
	public string PlanetId { get; init; } = string.Empty;
	[DataMember(Order = 3)]
	[Required]
	[MaxLength(32)]
	public string ColonyName { get; init; } = string.Empty;
	[DataMember(Order = 4)]
	public long Population { get; init; }
	[DataMember(Order = 5)]
	public int OwnerId { get; init; }
	[DataMember(Order = 6)]
	[Required]
	[MaxLength(16)]
	public string OwnerHandle { get; init; } = string.Empty;
	[DataMember(Order = 7)]
	public int OwnerTeamId { get; init; }
	[DataMember(Order = 8)]
	[Required]
	[MaxLength(16)]
	public string OwnerTeamHandle { get; init; } = string.Empty;
	#endregion
}
