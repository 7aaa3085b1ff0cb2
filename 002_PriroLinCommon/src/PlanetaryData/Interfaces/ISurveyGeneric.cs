/*
 * Three survey levels, each extending the last: ISurveyGeneric holds location, colony, population
 * and owner and team identity; ISurveyOpen adds torpedo, missile and probe amounts; ISurveySelf
 * adds troops, guns, fighters and five more fields. Unlike in the inventory interfaces, the
 * munitions here are floats.
 */
namespace PriroLin.Common.PlanetaryData.Interfaces
{
    public interface ISurveyGeneric
    {
        int Star { get; set; }
        char PlanetLetter { get; set; }
        string PlanetString { get; set; }
        string ColonyName { get; set; }
        long Population { get; set; }
        int OwnerId { get; set; }
        string OwnerHandle { get; set; }
        int OwnerTeamId { get; set; }
        string OwnerTeamHandle { get; set; }
    }

    public interface ISurveyOpen : ISurveyGeneric
    {
        float Torpedoes { get; set; }
        float Missiles { get; set; }
        float Probes { get; set; }
    }

    public interface ISurveySelf : ISurveyOpen
    {
        long Troops { get; set; }
        float Guns { get; set; }
        float Fighters { get; set; }
        float TR { get; set; }
        float DD { get; set; }
        float CR { get; set; }
        float BC { get; set; }
        float BS { get; set; }
    }
}
