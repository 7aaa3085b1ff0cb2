/*
 * Carries the outcome of a galaxy selection together with the data loaded for it: stars, ship
 * configurations, message headers, the player's own status, scores, and the player's bases with
 * their system libraries. Each value sits in a readonly field that is exposed through an init-only
 * property, so nothing can change after construction or object initialization. The error
 * constructor fills only the result and reason, while the full constructor fills everything except
 * the reason.
 */
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService;

/// <summary>
/// Record equality compares these fields, and Collection&lt;T&gt; does not override Equals, so two
/// wrappers are equal only if they share the same collection instances.
/// </summary>
[DataContract]
public record SelectGalaxyResultWrapper
{
    readonly SelectGalaxyResult _result;
    readonly string _reason = string.Empty;
    /// <summary>
    /// The null! initializers only silence nullable warnings; each field stays null unless a
    /// constructor or object initializer assigns it.
    /// </summary>
    readonly Collection<Star> _starData = null!;
    readonly Collection<ShipConfiguration> _galaxyShipConfigurations = null!;
    readonly Collection<MessageHeader> _messageHeaders = null!;
    readonly PlayerStatusSelf _playerStatusSelf = null!;
    readonly  Collection<ScoreLine > _scores = null!;
    readonly  Collection<SystemLibrary > _myBasesSystemLibraries = null!;
    readonly  Collection<Base> _myBases = null!;

    /// <summary>
    /// Leaves every member at its default, so callers must supply values through init properties.
    /// </summary>
    public SelectGalaxyResultWrapper()
    {
        
    }

    /// <summary>
    /// Used only when an error occurs
    /// </summary>
    public SelectGalaxyResultWrapper(SelectGalaxyResult result, string reason = "")
    {
        // All collections and the player status stay null here, so callers should check Result
        // before reading them.
        _result = result; _reason = reason;
    }

    public SelectGalaxyResultWrapper
    (
        SelectGalaxyResult result,
        Collection<Star> starData,
        Collection<ShipConfiguration> galaxyShipConfigurations,
        Collection<MessageHeader> messageHeaders,
        PlayerStatusSelf playerStatusSelf,
        Collection<ScoreLine> scores,
        Collection<SystemLibrary> myBasesSystemLibraries,
        Collection<Base> myBases)
    {
        // Reason is not assigned, so it keeps its string.Empty initializer on this success path.
        _result = result;
        StarData = starData;
        GalaxyShipConfigurations = galaxyShipConfigurations;
        MessageHeaders = messageHeaders;
        PlayerStatusSelf = playerStatusSelf;
        Scores = scores;
        MyBasesSystemLibraries = myBasesSystemLibraries;
        MyBases = myBases;
    }

    /// <summary>
    /// The Order values 0 to 8 fix the sequence of members in the serialized data.
    /// </summary>
    [DataMember (Order = 0)]
    public SelectGalaxyResult Result { get => _result; init => _result = value; }

    [DataMember (Order = 1)]
    public string Reason { get => _reason; init => _reason = value; }

    [DataMember(Order = 2)]
    public Collection<Star> StarData
    {
        get => _starData;
        init => _starData = value;
    }

    [DataMember(Order = 3)]
    public Collection<ShipConfiguration> GalaxyShipConfigurations
    {
        get => _galaxyShipConfigurations;
        init => _galaxyShipConfigurations = value;
    }

    [DataMember(Order = 4)]
    public Collection<MessageHeader> MessageHeaders
    {
        get => _messageHeaders;
        init => _messageHeaders = value;
    }

    [DataMember(Order = 5)]
    public PlayerStatusSelf PlayerStatusSelf
    {
        get => _playerStatusSelf;
        init => _playerStatusSelf = value;
    }

    [DataMember(Order = 6)]
    public Collection< ScoreLine> Scores
    {
        get => _scores;
        init => _scores = value;
    }

    [DataMember(Order = 7)]
    public Collection< SystemLibrary> MyBasesSystemLibraries
    {
        get => _myBasesSystemLibraries;
        init => _myBasesSystemLibraries = value;
    }

    [DataMember(Order = 8)]
    public Collection<Base> MyBases
    {
        get => _myBases;
        init => _myBases = value;
    }
}
