// Part of the stand-in for the game server (see Program.cs): the team rules.

using System.Collections.ObjectModel;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlayerData;

namespace PriroLin.StubServer;

/// <summary>
/// Team rules. A team's id is its leader's ship number. Control levels are compared as numbers,
/// as the client compares them: a member acts only on members ranked strictly below.
/// </summary>
internal sealed partial class GameState
{
    private Team TeamOf(Player p) => _teams.FirstOrDefault(t => t.Id == p.TeamId && t.GalaxyId == p.Galaxy.Info.Id);

    private Team FindTeam(Player me, int id) => _teams.FirstOrDefault(t => t.Id == id && t.GalaxyId == me.Galaxy.Info.Id);

    private List<Player> Members(Team team) => [.. _players.Where(p => p.Galaxy.Info.Id == team.GalaxyId && p.TeamId == team.Id)];

    private bool Full(Team team) => Members(team).Count >= _data.Galaxies.First(g => g.Info.Id == team.GalaxyId).Info.MaxTeamSize;

    private static bool ValidText(string text, int max) => !string.IsNullOrWhiteSpace(text) && text.Trim().Length <= max;

    private bool HandleTaken(Player me, string handle, Team except) =>
        _teams.Any(t => t != except && t.GalaxyId == me.Galaxy.Info.Id && t.Handle.Equals(handle.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Puts a player on a team (team 0: off any team) and tells the player's client.
    /// </summary>
    private void SetTeam(Player p, int teamId, TeamControlFlags flags)
    {
        (p.TeamId, p.Flags) = (teamId, flags);
        Push(p, new SendGalaxySelfStatusToClientPacket(Status(p)));
    }

    /// <summary>
    /// The checks every team call starts with, in the order the galaxy, then the player decide.
    /// </summary>
    private static TeamManagementResult? Refuse(Player me, bool changesMembership = true) =>
        me is null ? TeamManagementResult.GeneralFailure
        : Closed(me) ? TeamManagementResult.GalaxyClosed
        : changesMembership && me.Galaxy.Info.ManagedTeams ? TeamManagementResult.ManagedTeamsOnly
        : null;

    public TeamManagementResult CreateTeam(Player me, string handle, string name)
    {
        if (Refuse(me) is { } refused) return refused;
        if (me.TeamId == me.Id) return TeamManagementResult.AlreadyManageTeam;
        if (me.TeamId > 0) return TeamManagementResult.MustLeaveCurrentTeam;
        if (!ValidText(handle, MaxHandle) || HandleTaken(me, handle, null)) return TeamManagementResult.InvalidTeamHandle;
        if (!ValidText(name, MaxTitle)) return TeamManagementResult.InvalidTeamName;
        _teams.Add(new Team { Id = me.Id, GalaxyId = me.Galaxy.Info.Id, Handle = handle.Trim(), Name = name.Trim() });
        SetTeam(me, me.Id, TeamControlFlags.Leader);
        return TeamManagementResult.Success;
    }

    public TeamManagementResult DisbandTeam(Player me)
    {
        if (Refuse(me) is { } refused) return refused;
        if (TeamOf(me) is not { } team) return TeamManagementResult.TeamDoesNotExist;
        if (me.Flags < TeamControlFlags.DisbandTeam) return TeamManagementResult.LackTeamControl;
        Members(team).ForEach(p => SetTeam(p, 0, TeamControlFlags.None));
        _teams.Remove(team);
        return TeamManagementResult.Success;
    }

    /// <summary>
    /// The leader cannot leave; the leader disbands.
    /// </summary>
    public TeamManagementResult LeaveTeam(Player me)
    {
        if (Refuse(me) is { } refused) return refused;
        if (TeamOf(me) is null) return TeamManagementResult.TeamDoesNotExist;
        if (me.TeamId == me.Id) return TeamManagementResult.GeneralFailure;
        SetTeam(me, 0, TeamControlFlags.None);
        return TeamManagementResult.Success;
    }

    public TeamManagementResult KickMember(Player me, int id)
    {
        if (Refuse(me, false) is { } refused) return refused;
        if (TeamOf(me) is not { } team) return TeamManagementResult.TeamDoesNotExist;
        if (FindPlayer(team.GalaxyId, id) is not { } target || target.TeamId != team.Id) return TeamManagementResult.GeneralFailure;
        if (me.Flags < TeamControlFlags.KickPlayers || target.Flags >= me.Flags) return TeamManagementResult.LackTeamControl;
        SetTeam(target, 0, TeamControlFlags.None);
        Deliver(me, target, MessageType.TeamManagement, $"Removed from {team.Handle}", $"{me.Handle} removed you from team {team.Handle} ({team.Name}).", team.Id);
        return TeamManagementResult.Success;
    }

    /// <summary>
    /// An invite is a message of type Invite to the player; its id is what RespondToInvite names.
    /// </summary>
    public TeamManagementResult SendInvite(Player me, int id)
    {
        if (Refuse(me) is { } refused) return refused;
        if (TeamOf(me) is not { } team) return TeamManagementResult.TeamDoesNotExist;
        if (me.Flags < TeamControlFlags.SendInvites) return TeamManagementResult.LackTeamControl;
        if (Full(team)) return TeamManagementResult.TeamFull;
        if (FindPlayer(team.GalaxyId, id) is not { } target || target == me) return TeamManagementResult.GeneralFailure;
        if (target.TeamId > 0) return TeamManagementResult.MustLeaveCurrentTeam;
        Deliver(me, target, MessageType.Invite, $"Invitation to join {team.Handle}", $"{me.Handle} invites you to join team {team.Handle} ({team.Name}).", team.Id);
        return TeamManagementResult.Success;
    }

    /// <summary>
    /// A request is a message of type Request to the team's leader.
    /// </summary>
    public TeamManagementResult SendRequest(Player me, int teamId)
    {
        if (Refuse(me) is { } refused) return refused;
        if (me.TeamId > 0) return TeamManagementResult.MustLeaveCurrentTeam;
        if (FindTeam(me, teamId) is not { } team) return TeamManagementResult.TeamDoesNotExist;
        if (Full(team)) return TeamManagementResult.TeamFull;
        Deliver(me, FindPlayer(team.GalaxyId, team.Id), MessageType.Request, $"Request to join {team.Handle}", $"{me.Handle} asks to join team {team.Handle}.", team.Id);
        return TeamManagementResult.Success;
    }

    public TeamManagementResult RespondToInvite(Player me, int inviteId, bool accept) =>
        Respond(me, inviteId, accept, MessageType.Invite);

    public TeamManagementResult RespondToRequest(Player me, int requestId, bool accept) =>
        Respond(me, requestId, accept, MessageType.Request);

    /// <summary>
    /// Answers an invite (the invited player joins) or a request (the asking player joins; the
    /// answering member needs the right to approve). Either is answered once; the sender is told.
    /// </summary>
    private TeamManagementResult Respond(Player me, int messageId, bool accept, MessageType type)
    {
        if (Refuse(me) is { } refused) return refused;
        if (Mailbox(me).FirstOrDefault(m => m.Id == messageId && m.Type == type) is not { } message) return TeamManagementResult.GeneralFailure;
        if (message.ActionResult != MessageActionResult.Unprocessed) return TeamManagementResult.AlreadyRespondedTo;
        if (FindTeam(me, message.TeamId) is not { } team) return TeamManagementResult.TeamDoesNotExist;
        var sender = FindPlayer(team.GalaxyId, message.FromUserId ?? 0);
        if ((type == MessageType.Invite ? me : sender) is not { } joining) return TeamManagementResult.GeneralFailure;
        if (type == MessageType.Request && (me.TeamId != team.Id || me.Flags < TeamControlFlags.ApproveOrDeclineRequestsAndInvites))
            return TeamManagementResult.LackTeamControl;
        if (accept && joining.TeamId > 0) return TeamManagementResult.MustLeaveCurrentTeam;
        if (accept && Full(team)) return TeamManagementResult.TeamFull;

        message.ActionResult = accept ? MessageActionResult.Accepted : MessageActionResult.Declined;
        var answer = accept ? "accepted" : "declined";
        if (sender is not null)
            Deliver(me, sender, MessageType.TeamManagement, $"{type} {answer}", $"{me.Handle} {answer} the {type.ToString().ToLower()} for team {team.Handle}.", team.Id);
        if (!accept) return TeamManagementResult.Declined;
        SetTeam(joining, team.Id, TeamControlFlags.None);
        return TeamManagementResult.Success;
    }

    public bool UpdatePlayerTeamPermission(Player me, int id, TeamControlFlags flags)
    {
        if (Refuse(me, false) is not null || TeamOf(me) is not { } team || me.Flags < TeamControlFlags.PromoteTeamMembersToCabinet) return false;
        if (FindPlayer(team.GalaxyId, id) is not { } target || target.TeamId != team.Id || target.Flags >= me.Flags || flags >= me.Flags) return false;
        SetTeam(target, team.Id, flags);
        return true;
    }

    public bool UpdateTeamInfo(Player me, string handle, string name)
    {
        if (Refuse(me, false) is not null || TeamOf(me) is not { } team || me.Flags < TeamControlFlags.UpdateTeamInfo) return false;
        if (!ValidText(handle, MaxHandle) || !ValidText(name, MaxTitle) || HandleTaken(me, handle, team)) return false;
        (team.Handle, team.Name) = (handle.Trim(), name.Trim());
        Members(team).ForEach(p => Push(p, new SendGalaxySelfStatusToClientPacket(Status(p))));
        return true;
    }

    public Collection<PlayerTeamInfo> TeamManagementList(Player me) =>
        me is null || TeamOf(me) is not { } team ? null : [.. Members(team).Select(p => new PlayerTeamInfo { Id = p.Id, Handle = p.Handle, Flags = p.Flags })];

    public ThreePartId TeamThreePartId(Player me, int id) => me is null || FindTeam(me, id) is not { } t ? null : new ThreePartId(t.Id, t.Handle, t.Name);

    public Collection<ThreePartId> TeamsList(Player me) =>
        me is null ? null : [.. _teams.Where(t => t.GalaxyId == me.Galaxy.Info.Id).Select(t => new ThreePartId(t.Id, t.Handle, t.Name))];
}
