/*
 * A set of flags naming which kinds of message a player wants by email. Each kind has two bits,
 * one for the account email and one for the alternate email. Display names give the labels shown
 * to the user.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriroLin.Common.PlayerData
{
    /// <summary>
    /// The values are powers of two and can be combined. For example, 1|4 = 5 means both personal
    /// and attack messages go to the account email.
    /// </summary>
    [Flags]
    public enum CommunicationPreferences
    {
        [Display(Name = "Personal Messages (Account Email)")]
        PersonalMessagesAccountEmail = 1,
        [Display(Name = "Personal Messages (Alternate Communication Email)")]
        PersonalMessagesAlternateEmail = 2,
        [Display(Name = "Planetary Attack Messages (Account Email)")]
        PlanetaryAttacksAccountEmail = 4,
        [Display(Name = "Planetary Attack Messages (Alternate Communication Email)")]
        PlanetaryAttacksAlternateEmail = 8,
        [Display(Name = "Planetary Riot Messages (Account Email)")]
        RiotMessagesAccountEmail = 16,
        [Display(Name = "Planetary Riot Messages (Alternate Communication Email)")]
        RiotMessagesAlternateEmail = 32,
        [Display(Name = "Team Messages (Account Email)")]
        TeamMessagesAccountEmail = 64,
        [Display(Name = "Team Messages (Alternate Communication Email)")]
        TeamMessagesAlternateEmail = 128,
        [Display(Name = "Team Management Messages (Account Email)")]
        TeamDispatchMessagesAccountEmail = 256,
        [Display(Name = "Team Management Messages (Alternate Communication Email)")]
        TeamDispatchMessagesAlternateEmail = 512,
        /// <summary>
        /// NoCommunications is the empty set, and Enum.HasFlag(NoCommunications) is true for any
        /// value. A check for it has to compare for equality.
        /// </summary>
        [Display(Name = "No Communications")]
        NoCommunications = 0
    }
}
