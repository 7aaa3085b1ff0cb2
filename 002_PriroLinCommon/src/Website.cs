namespace PriroLin.Common;

/// <summary>
/// Addresses on the game's website. The alternate port is for networks that block the standard
/// HTTPS port; it is switched on after a failed connection.
/// </summary>
public static class Website
{
    private const string Host = "www.gameserver.example";
    private const int AlternatePort = 8443;

    public static bool UseAlternatePort { get; set; }

    /// <summary>
    /// The home page address, ending with a slash so that page names can be appended.
    /// </summary>
    public static string HomeWithTail => UseAlternatePort ? $"https://{Host}:{AlternatePort}/" : $"https://{Host}/";

    public static string DownloadLink => HomeWithTail + "download";

    public static string SignUp => HomeWithTail + "signup";

    public static string ForgotPassword => HomeWithTail + "forgotpassword";

    public static string CommunicationPreferences => HomeWithTail + "communicationpreferences";
}
