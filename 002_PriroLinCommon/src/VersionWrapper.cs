using System.Runtime.Serialization;

namespace PriroLin.Common;

/// <summary>
/// A version number in a form both serializers can carry, as System.Version has no setters.
/// </summary>
[DataContract]
public sealed record VersionWrapper
{
    /// <summary>
    /// Default constructor, needed for client-server communication
    /// </summary>
    public VersionWrapper()
    {
    }

    public VersionWrapper(Version version)
    {
        Major = version.Major;
        Minor = version.Minor;
        Build = version.Build;
        Revision = version.Revision;
    }

    [DataMember(Order = 0)]
    public int Major { get; init; }

    [DataMember(Order = 1)]
    public int Minor { get; init; }

    [DataMember(Order = 2)]
    public int Build { get; init; }

    [DataMember(Order = 3)]
    public int Revision { get; init; }
}
