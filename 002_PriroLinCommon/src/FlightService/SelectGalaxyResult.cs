namespace PriroLin.Common.FlightService;

public enum SelectGalaxyResult : byte
{
    NotYetOpen = 0,
    Success = 1,
    InviteOnly = 2,
    TemporarySuspension = 3,
    AccountDeactivated = 4,
    /// <summary>
    /// Only one galaxy at a time, across both interfaces.
    /// </summary>
    MustLeaveCurrentGalaxyFirst = 5, //to prevent getting hacked but still let you use both interfaces, you can only be in one galaxy at a time
}
