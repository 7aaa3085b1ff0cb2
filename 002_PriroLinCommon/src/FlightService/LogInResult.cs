/*
 * Lists the possible results of a log-in attempt as byte values. Each member carries a Display
 * attribute whose Description key is looked up in the Strings resource type.
 */
using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.FlightService;

public enum LogInResult : byte
{
    /// <summary>
    /// GeneralFailure is zero, so an unset LogInResult reads as a failure.
    /// </summary>
    [Display( ResourceType = typeof(Strings), Description = "LogInResult_GeneralFailure_Description")]
    GeneralFailure = 0,
    [Display( ResourceType = typeof(Strings), Description = "Success")]
    Success = 1,
    [Display( ResourceType = typeof(Strings), Description = "LogInResult_UsernameRequired_Description")]
    UsernameRequired = 2,
    [Display( ResourceType = typeof(Strings), Description = "LogInResult_PasswordRequired_Description")]
    PasswordRequired = 3,
    [Display( ResourceType = typeof(Strings), Description = "LogInResult_InvalidUsernamePasswordCombination_Description")]
    InvalidUsernamePasswordCombination = 4,
}
