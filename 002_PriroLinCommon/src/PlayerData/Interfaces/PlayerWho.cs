/*
 * Player lookup data at two sizes: IPlayerWhoShort gives ship number, handle and title; IPlayerWho
 * adds team fields, win and loss counts, a WinBoard list and ship type.
 */
using System.Collections.Generic;

namespace PriroLin.Common.PlayerData.Interfaces
{
    public interface IPlayerWho : IPlayerWhoShort
    {
        int TeamId { get; }
        string TeamName { get; }
        string TeamHandle { get; }
        int Wins { get; }
        int Losses { get; }
        List<int> WinBoard { get; }
        int ShipType { get; }
    }

    public interface IPlayerWhoShort
    {
        int ShipNumber { get; }
        string Handle { get; }
        string Title { get; }
    }

}
