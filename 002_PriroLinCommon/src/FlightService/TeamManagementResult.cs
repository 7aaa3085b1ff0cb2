/*
 * Team-management results as bytes, numbered 0 to 12 with GeneralFailure at zero. Renumbering
 * changes what an existing byte means.
 */
namespace PriroLin.Common.FlightService;

public enum TeamManagementResult : byte
{
    GeneralFailure = 0,
    Success = 1,
    Declined = 2,

    ManagedTeamsOnly = 3,
    TeamFull = 4,

    LackTeamControl = 5,
    MustLeaveCurrentTeam = 6,


    AlreadyManageTeam = 7,
    AlreadyRespondedTo = 8,

    TeamDoesNotExist = 9,
    InvalidTeamHandle = 10,
    InvalidTeamName = 11,
    GalaxyClosed = 12,
}
