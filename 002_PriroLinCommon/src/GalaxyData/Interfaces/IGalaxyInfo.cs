/*
 * Exposes a galaxy's configuration as read-only properties: identity and text, scheduling times,
 * size and population limits, rule switches for combat and attacks, and numeric tuning factors.
 * With getters only, code holding an IGalaxyInfo can read settings but cannot change them through
 * it.
 */
using System;

namespace PriroLin.Common.GalaxyData.Interfaces
{
	public interface IGalaxyInfo
	{
		int GalaxyId { get; }
		int NamedWarNumber { get; }
		string Name { get; }
		string Description { get; }
		/// <summary>
		/// Two start/end pairs; nothing in the interface keeps a start before its end or relates
		/// the soft window to the flight window.
		/// </summary>
		DateTime SoftStart { get; }
		DateTime SoftEnd { get; }
		DateTime FlightStart { get; }
		DateTime FlightEnd { get; }
		bool ByInviteOnly { get; }
		bool ManagedTeams { get; }
		bool IsTrainingGalaxy { get; }
		string ImpListString { get; }
		int NumberOfStars { get; }
		int MaxPlanetsPerSystem { get; }
		int GalaxyWidthHeight { get; }
		int ProvinceBase { get; }
		int MaxTeamSize { get; }
		int MaxPlanetsPerPlayer { get; }
		int PlanetsToScore { get; }
		int MaxTraFactor { get; }
		int NumberOfRadioChannels { get; }
		int MaxRadioChannelNumber { get; }
		bool AllowPlanetAttacks { get; }
		bool AllowCombat { get; }
		bool AllowImpAttacks { get; }
		bool AllowImpCombat { get; }
		bool AllowImpBases { get; }
		bool AllowTeamCombat { get; }
		bool AllowTeamCombatScoring { get; }
		bool AllowTeamBaseAttacks { get; }
		int TroopsPerFighterATT { get; }
		int TroopsPerFighterOCC { get; }
		int TroopsPerGun { get; }
		double GunsKilledPerFighter { get; }
		double TroopStrafeDefaultReturn { get; }
		double TroopStrafeMaxTraReturnChange { get; }
		double TroopStrafeTroopsKilledPerFig { get; }
		double TroopStrafeRandomness { get; }
		double RatioMultiplier { get; }
		double FlightUpdateRate { get; }
		double CommandProcessRate { get; }
		double StarEntranceDistance { get; }
		double StarspaceCenter { get; }
	}
}
