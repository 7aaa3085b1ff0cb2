/*
 * Inventory views at two depths: IInventoryOther gives planet, colony name and integer torpedo,
 * missile and probe counts, and IInventorySelf extends it with troops as a long plus guns,
 * fighters and five more float fields.
 */
namespace PriroLin.Common.PlanetaryData.Interfaces
{
    public interface IInventoryOther
    {
        string PlanetString { get; set; }
        string ColonyName { get; set; }
        int Torpedoes { get; set; }
        int Missiles { get; set; }
        int Probes { get; set; }
    }

    public interface IInventorySelf : IInventoryOther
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
