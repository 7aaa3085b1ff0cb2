using System.Runtime.Serialization;

namespace PriroLin.Common;

/// <summary>
/// Tells the user where to get a newer client: the server sends it when the client's version is
/// too old, and the client builds one itself when its own update check fails.
/// </summary>
[DataContract]
public sealed record VersionInfo
{
    /// <summary>
    /// Default constructor, needed for client-server communication
    /// </summary>
    public VersionInfo()
    {
    }

    /// <summary>
    /// The link is also shown as the link text.
    /// </summary>
    public VersionInfo(Version version, string upgradeLocation)
    {
        Version = new VersionWrapper(version);
        UpgradeLocation = upgradeLocation;
        UpgradeDisplayText = upgradeLocation;
    }

    [DataMember(Order = 0)]
    public VersionWrapper Version { get; init; }

    [DataMember(Order = 1)]
    public string UpgradeLocation { get; init; } = string.Empty;

    [DataMember(Order = 2)]
    public string UpgradeDisplayText { get; init; } = string.Empty;

    [DataMember(Order = 3)]
    public string Message { get; set; } = string.Empty;
}
