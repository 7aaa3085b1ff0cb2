using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
///     概略調査の情報 (ユーザ向け)
/// </summary>
[DataContract]
public sealed record SurveyOpen : ISurveyOpen
{
    /// <summary>
    ///     Initializes a new <see cref="SurveyOpen" />.
    /// </summary>
    public SurveyOpen()
    {
    }

    /// <summary>
    ///     Initializes a new <see cref="SurveyOpen" />.
    /// </summary>
    /// <param name="planet">コロニー情報</param>
    /// <exception cref="ArgumentNullException">
    ///     <paramref name="planet" /> is <c>null</c>,
    ///     or its user setting or value is <c>null</c>.
    /// </exception>
    public SurveyOpen(IPlanet planet)
    {
        // UserSetting and Value are both read below, so each is checked up front; the exception
        // names planet even when only one of those is null.
        if (planet == null || planet.UserSetting == null || planet.Value == null)
        {
            throw new ArgumentNullException(nameof(planet));
        }

        // The constructor leaves the owner and team members at 0 and empty strings; they can be
        // set with an object initializer.
        Star = planet.Stat.StarId;
        PlanetLetter = planet.Stat.PlanetLetter;
        PlanetId = planet.Stat.PlanetId;

        ColonyName = planet.UserSetting.ColonyName;
        Population = Convert.ToInt64(planet.Value.Population);

        // Only stock above the keeper's reserve limit is shown, and never below zero. For example,
        // stock 150 with limit 100 gives 50, and stock 80 with limit 100 gives 0.
        Torpedoes = Convert.ToSingle(Math.Max(planet.Value.StockTorpedo - planet.UserSetting.LimitTorpedo, 0d));
        Missiles = Convert.ToSingle(Math.Max(planet.Value.StockMissile - planet.UserSetting.LimitMissile, 0d));
        Probes = Convert.ToSingle(Math.Max(planet.Value.StockProbe - planet.UserSetting.LimitProbe, 0d));
        // Convert.ToInt64 rounds to the nearest whole number with ties to even, so 6.5 gives 6 and
        // 7.5 gives 8.
        Troops = Convert.ToInt64(Math.Max(planet.Value.StockTroops - planet.UserSetting.LimitTroops, 0d));
    }

    /// <summary>
    ///     星番号。
    /// </summary>
    [DataMember(Order = 0)]
    public int Star { get; init; }

    /// <summary>
    ///     星惑星アルファべット。
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    [MaxLength(1)]
    public string PlanetLetter { get; init; } = string.Empty;

    /// <summary>
    ///     星記号 + 惑星アルファベット。
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string PlanetId { get; init; } = string.Empty;

    /// <summary>
    ///     コロニー名。
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    [MaxLength(32)]
    public string ColonyName { get; init; } = string.Empty;

    /// <summary>
    ///     人口。
    /// </summary>
    [DataMember(Order = 4)]
    public long Population { get; init; }

    /// <summary>
    ///     オーナ番号。
    /// </summary>
    [DataMember(Order = 5)]
    public int OwnerId { get; init; }

    /// <summary>
    ///     オーナ名。
    /// </summary>
    [DataMember(Order = 6)]
    [Required]
    [MaxLength(16)]
    public string OwnerHandle { get; init; } = string.Empty;

    /// <summary>
    ///     チーム番号。
    /// </summary>
    [DataMember(Order = 7)]
    public int OwnerTeamId { get; init; }

    /// <summary>
    ///     チーム名。
    /// </summary>
    [DataMember(Order = 8)]
    [Required]
    [MaxLength(16)]
    public string OwnerTeamHandle { get; init; } = string.Empty;

    /// <summary>
    ///     兵員。
    /// </summary>
    [DataMember(Order = 9)]
    public long Troops { get; init; }

    /// <summary>
    ///     魚雷。
    /// </summary>
    [DataMember(Order = 10)]
    public double Torpedoes { get; init; }

    /// <summary>
    ///     ミサイル。
    /// </summary>
    [DataMember(Order = 11)]
    public double Missiles { get; init; }

    /// <summary>
    ///     探査機。
    /// </summary>
    [DataMember(Order = 12)]
    public double Probes { get; init; }
}
