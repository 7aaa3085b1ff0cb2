/*
 * Flag bits for account roles. A user with both the Player and Administrator bits has the value
 * 0x40000001.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriroLin.Common.PlayerData
{
    [Flags]
    public enum UserFlags : int
    {
        None = 0x00000000,
        Player = 0x00000001,
        Administrator = 0x40000000
    }
}
