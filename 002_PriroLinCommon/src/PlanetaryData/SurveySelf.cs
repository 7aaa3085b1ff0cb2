using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// Defines the information that you can see about a planet owned by one of your own teams.
/// </summary>
[DataContract]
public sealed record SurveySelf : ISurveySelf
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SurveySelf"/> class.
    /// </summary>
    public SurveySelf()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SurveySelf"/> class.
    /// </summary>
    /// <param name="planet">Planet we are surveying.</param>
    public SurveySelf(IPlanet planet)
    {
        // We are going to use Convert.To<> to deal with any potential datatype conflicts
        // (EF Core doesn't always faithfully return the Int64/Double CLR type even when
        // later savechanges gets the correct data type... very weird)
        if (planet.UserSetting is null)
        {
            // This is thrown before any property is assigned, so a planet lacking settings yields
            // no instance at all. Stat is dereferenced below without a similar check.
            throw new NullReferenceException("UserSetting");
        }

        if (planet.Value is null)
        {
            // A planet without values is rejected here as well, still before any assignment.
            throw new NullReferenceException("Value");
        }

        // Owner and team fields are not set here. A survey built from a planet keeps OwnerId and
        // OwnerTeamId at 0 and both handles empty unless an object initializer fills them.
        Star = planet.Stat.StarId;
        PlanetLetter = planet.Stat.PlanetLetter;
        PlanetId = planet.Stat.PlanetId;
        ColonyName = planet.UserSetting.ColonyName;
        // If the source value is floating point, Convert.ToInt64 rounds half to even instead of
        // truncating, so 2.5 gives 2 and 3.5 gives 4. Values beyond the long range throw
        // OverflowException.
        Population = Convert.ToInt64(planet.Value.Population);
        Torpedoes = Convert.ToSingle(planet.Value.StockTorpedo);
        // Counts pass through float before being stored as double, so only about seven significant
        // digits survive. For example, 16777217 comes back as 16777216, and 0.1 becomes
        // 0.100000001490116.
        Missiles = Convert.ToSingle(planet.Value.StockMissile);
        Probes = Convert.ToSingle(planet.Value.StockProbe);
        // Troops follows the same rounding and overflow rules as Population.
        Troops = Convert.ToInt64(planet.Value.StockTroops);
        Guns = Convert.ToSingle(planet.Value.StockGun);
        Fighters = Convert.ToSingle(planet.Value.StockFighter);
        // Ship counts are assigned without Convert, so they rely on the source type converting
        // implicitly to double.
        Ship1 = planet.Value.StockShip1;
        Ship2 = planet.Value.StockShip2;
        Ship3 = planet.Value.StockShip3;
        Ship4 = planet.Value.StockShip4;
        Ship5 = planet.Value.StockShip5;
        Ship6 = planet.Value.StockShip6;
        Ship7 = planet.Value.StockShip7;
        Ship8 = planet.Value.StockShip8;
        Ship9 = planet.Value.StockShip9;
        Ship10 = planet.Value.StockShip10;
        Ship11 = planet.Value.StockShip11;
        Ship12 = planet.Value.StockShip12;
        Ship13 = planet.Value.StockShip13;
        Ship14 = planet.Value.StockShip14;
        Ship15 = planet.Value.StockShip15;
    }

    /// <summary>
    /// Gets the star coordinate of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 0)]
    public int Star { get; init; }

    /// <summary>
    /// Gets the planet identifier of that of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    [MaxLength(1)]
    public string PlanetLetter { get; init; } = string.Empty;

    /// <summary>
    /// Gets the planet Id of that of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string PlanetId { get; init; } = string.Empty;

    /// <summary>
    /// Gets the name of the colony of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    [MaxLength(32)]
    public string ColonyName { get; init; } = string.Empty;

    /// <summary>
    /// Gets the population of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 4)]
    public long Population { get; init; }

    /// <summary>
    /// Gets the player Id of the player who owns the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 5)]
    public int OwnerId { get; init; }

    /// <summary>
    /// Gets the player handle of the player who owns the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 6)]
    [Required]
    [MaxLength(16)]
    public string OwnerHandle { get; init; } = string.Empty;

    /// <summary>
    /// Gets the team Id of the team which owns the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 7)]
    public int OwnerTeamId { get; init; }

    /// <summary>
    /// Gets the team handle of the team which owns the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 8)]
    [Required]
    [MaxLength(16)]
    public string OwnerTeamHandle { get; init; } = string.Empty;

    /// <summary>
    /// Gets the number of torpedoes on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 9)]
    public double Torpedoes { get; init; }

    /// <summary>
    /// Gets the number of missiles on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 10)]
    public double Missiles { get; init; }

    /// <summary>
    /// Gets the number of probes on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 11)]
    public double Probes { get; init; }

    /// <summary>
    /// Gets the number of troops on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 12)]
    public long Troops { get; init; }

    /// <summary>
    /// Gets the number of guns on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 13)]
    public double Guns { get; init; }

    /// <summary>
    /// Gets the number of fighters on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 14)]
    public double Fighters { get; init; }

    /// <summary>
    /// Gets the count of a Delta Flier deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 15)]
    public double Ship1 { get; init; }

    /// <summary>
    /// Gets the count of a Omega Trader deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 16)]
    public double Ship2 { get; init; }

    /// <summary>
    /// Gets the count of a Scintillitron deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 17)]
    public double Ship3 { get; init; }

    /// <summary>
    /// Gets the count of a Quasar 3000 deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 18)]
    public double Ship4 { get; init; }

    /// <summary>
    /// Gets the count of a Speed Light 10 deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 19)]
    public double Ship5 { get; init; }

    /// <summary>
    /// Gets the count of a Helicos Patroller deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 20)]
    public double Ship6 { get; init; }

    /// <summary>
    /// Gets the count of a Duracomp deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 21)]
    public double Ship7 { get; init; }

    /// <summary>
    /// Gets the count of a Triton Comet Catcher deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 22)]
    public double Ship8 { get; init; }

    /// <summary>
    /// Gets the count of a Andromeda Ripper deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 23)]
    public double Ship9 { get; init; }

    /// <summary>
    /// Gets the count of a Stellar Base 7000 deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 24)]
    public double Ship10 { get; init; }

    /// <summary>
    /// Gets the count of a Meson Destroyer deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 25)]
    public double Ship11 { get; init; }

    /// <summary>
    /// Gets the count of a Cosmic Ripsaw deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 26)]
    public double Ship12 { get; init; }

    /// <summary>
    /// Gets the count of a Valkyrie VII deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 27)]
    public double Ship13 { get; init; }

    /// <summary>
    /// Gets the count of a Armadyne Z418 deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 28)]
    public double Ship14 { get; init; }

    /// <summary>
    /// Gets the count of a Robo Cruiser deployed on the planet of the planet which is being surveyed.
    /// </summary>
    [DataMember(Order = 29)]
    public double Ship15 { get; init; }

    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append("SurveySelf");
        sb.Append(" { ");
        // PrintMembers always returns true, so the space before the closing brace is always
        // written.
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// In a sealed record this private method replaces the compiler-generated one. A member added
    /// to the record is not printed until it is listed here too.
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        // When the stack is nearly exhausted this throws InsufficientExecutionStackException,
        // rather than letting deep nesting end in a stack overflow that cannot be caught.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Star = ");
        builder.Append(Star.ToString());
        builder.Append(", PlanetLetter = ");
        // Strings are appended without quotes, so an empty value leaves nothing between "= " and
        // the next comma.
        builder.Append(PlanetLetter);
        builder.Append(", PlanetId = ");
        builder.Append(PlanetId);
        builder.Append(", ColonyName = ");
        builder.Append(ColonyName);
        builder.Append(", Population = ");
        builder.Append(Population.ToString());
        builder.Append(", OwnerId = ");
        builder.Append(OwnerId.ToString());
        builder.Append(", OwnerHandle = ");
        builder.Append(OwnerHandle);
        builder.Append(", OwnerTeamId = ");
        builder.Append(OwnerTeamId.ToString());
        builder.Append(", OwnerTeamHandle = ");
        builder.Append(OwnerTeamHandle);
        builder.Append(", Torpedoes = ");
        // Doubles are formatted with the current culture, so 1.5 may print as "1,5" and the text
        // differs between machines.
        builder.Append(Torpedoes.ToString());
        builder.Append(", Missiles = ");
        builder.Append(Missiles.ToString());
        builder.Append(", Probes = ");
        builder.Append(Probes.ToString());
        builder.Append(", Troops = ");
        builder.Append(Troops.ToString());
        builder.Append(", Guns = ");
        builder.Append(Guns.ToString());
        builder.Append(", Fighters = ");
        builder.Append(Fighters.ToString());
        builder.Append(", Ship1 = ");
        builder.Append(Ship1.ToString());
        builder.Append(", Ship2 = ");
        builder.Append(Ship2.ToString());
        builder.Append(", Ship3 = ");
        builder.Append(Ship3.ToString());
        builder.Append(", Ship4 = ");
        builder.Append(Ship4.ToString());
        builder.Append(", Ship5 = ");
        builder.Append(Ship5.ToString());
        builder.Append(", Ship6 = ");
        builder.Append(Ship6.ToString());
        builder.Append(", Ship7 = ");
        builder.Append(Ship7.ToString());
        builder.Append(", Ship8 = ");
        builder.Append(Ship8.ToString());
        builder.Append(", Ship9 = ");
        builder.Append(Ship9.ToString());
        builder.Append(", Ship10 = ");
        builder.Append(Ship10.ToString());
        builder.Append(", Ship11 = ");
        builder.Append(Ship11.ToString());
        builder.Append(", Ship12 = ");
        builder.Append(Ship12.ToString());
        builder.Append(", Ship13 = ");
        builder.Append(Ship13.ToString());
        builder.Append(", Ship14 = ");
        builder.Append(Ship14.ToString());
        builder.Append(", Ship15 = ");
        builder.Append(Ship15.ToString());
        return true;
    }
}
