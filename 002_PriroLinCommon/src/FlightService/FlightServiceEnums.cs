namespace PriroLin.Common.FlightService
{
	/// <summary>
	/// Result of a drydock operation.
	/// </summary>
	public enum DryShipResult : byte
	{
		/// <summary>
		/// A general failure. All unhandled results go here.
		/// </summary>
		GeneralFailure = 0,
		/// <summary>
		/// Error: You can currently only build weapons at this base.
		/// </summary>
		OnlyWeaponsAtOpenBase = 1,
		/// <summary>
		/// Error: You don't have enough of that weapon to build that ship type.
		/// </summary>
		InsufficientStock = 2,
		/// <summary>
		/// Error: That weapon type is only available at imperial bases.
		/// </summary>
		OnlyAvailableAtImp = 3,
		/// <summary>
		/// Success!
		/// </summary>
		Success = 4
	}

	/// <summary>
	/// The different sorts of vessel types classes.
	/// </summary>
	public enum ShipTypeClass : byte
	{
		/// <summary>
		/// A NPC, non-droned ship.
		/// </summary>
		Ship,
		/// <summary>
		/// A NPC Missile.
		/// </summary>
		Missile,
		/// <summary>
		/// A NPC Probe.
		/// </summary>
		Probe
	}
}
