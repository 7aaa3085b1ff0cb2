/*
 * Message kinds stored in one byte; Normal is 0 and TeamLeaderDispatch is 6.
 */
using PriroLin.Common.GalaxyData.Interfaces;

namespace PriroLin.Common.GalaxyData
{
    public enum MessageType : byte
    {
        Normal,
        Team,
        PlanetaryDispatch,
        Invite,
        Request,
        TeamDispatch,
        TeamLeaderDispatch
    }


}
