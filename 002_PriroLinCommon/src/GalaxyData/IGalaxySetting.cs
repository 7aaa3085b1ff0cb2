/*
 * Extends IGalaxyInfo with more galaxy values: archive and export state, how many real seconds a
 * quantum lasts, production costs per job and per item, sale prices, population and finance
 * factors, and starspace movement, heat and energy factors. Like its base, it declares only
 * getters.
 */
namespace PriroLin.Common.GalaxyData;

public interface IGalaxySetting : IGalaxyInfo
{
    bool ScoresExported { get; }
    bool Archived { get; }
    DateTimeOffset AutoArchiveDate { get; }
    
    /// <summary>
    /// An int, so a quantum always lasts a whole number of real seconds.
    /// </summary>
    int RealSecondsPerQuantum { get; }

    float JobProductionCostHy { get; }
    float JobProductionCostSv { get; }
    
    float JobProductionCostEng { get; }
    float JobProductionCostMi { get; }
    float JobProductionCostRd { get; }
    float JobProductionCostAr { get; }
    float JobProductionCostSy { get; }

    float ProductionCostProbe { get; }
    float ProductionCostTorpedo { get; }
    float ProductionCostMissile { get; }
    float ProductionCostFighter { get; }
    float ProductionCostGun { get; }
    /// <summary>
    /// There are fifteen ship production costs, the same count as the Ship1 to Ship15 properties of
    /// IInventoryImp.
    /// </summary>
    float ProductionCostShip1 { get; }
    float ProductionCostShip2 { get; }
    float ProductionCostShip3 { get; }
    float ProductionCostShip4 { get; }
    float ProductionCostShip5 { get; }
    float ProductionCostShip6 { get; }
    float ProductionCostShip7 { get; }
    float ProductionCostShip8 { get; }
    float ProductionCostShip9 { get; }
    float ProductionCostShip10 { get; }
    float ProductionCostShip11 { get; }
    float ProductionCostShip12 { get; }
    float ProductionCostShip13 { get; }
    float ProductionCostShip14 { get; }
    float ProductionCostShip15 { get; }

    /// <summary>
    /// A markup factor sits beside fixed sale prices for troops, food, consumer goods, ore, probes,
    /// torpedoes and missiles.
    /// </summary>
    float SalePriceMarkupFactor { get; }
    float SalePriceTroop { get; }
    float SalePriceFood { get; }
    float SalePriceConsumerGood { get; }
    float SalePriceOre { get; }
    float SalePriceProbe { get; }
    float SalePriceTorpedo { get; }
    float SalePriceMissile { get; }


    float PgyProductivityHy { get; }
    float PgyProductivityAg { get; }
    float PgyProductivitySv { get; }
    float PgyProductivityMi { get; } //per miner
    float PgyProductivityTax { get; } //per strat ware released, per 10 credits earned
    float PgyDemandPerWorkerEng { get; } //per engineer
    float PgyDemandPerWorkerRd { get; } //per researcher
    float PgyDemandPerWorkerAr { get; } //per architect
    float PgyDemandPerWorkerSy { get; } //per scientist
    float PgyDemandPerWorkerHo { get; } //per unemployed
    
    float PgyMaxImmigrationRatio { get; } //max desired gain of civilians due to immigration

    float PgyCivilianAttrition {
        get;
    }

    float PgyCivilianAppetite { get; }
    float PgyCivilianStarvationDeathRate { get; }
    float PgyPayRateBu { get; }
    float PgyPayRateUe { get; }
    float PgyHoDestPerUeRioter { get; }
    
    float PgyTroopAttrition {
        get;
    }
    
    float PgyTroopAppetite { get; }
    float PgyTroopStarvationDeathRate { get; }

    /// <summary>
    /// Interest and loan pay-down are plain float rates.
    /// </summary>
    float PgyInterestRate { get; }
    float PgyLoanPayDownRate { get; }



    //new starspace stuff!
    float StarspaceTurnFactor { get; }
    float HyperspaceTurnFactor { get; }
    
    //modifier for ships
    float StarspaceTravelDistancePerSecond { get; }
    /// <summary>
    /// Starspace travel is given as a distance per second, but hyperspace travel only as a factor,
    /// so the two values are not in the same unit.
    /// </summary>
    float HyperspaceTravelDistanceFactor { get; }
    
    int HullStrengthRating { get; }

    float ProjectileStarspaceSpeedFactor { get; }

    float WarpAboveMaxTemperatureFactor { get; }
    float SundiveTemperatureFactor { get; }
    
    float StarspaceTemperatureVelocityOffsetPercentage { get; }
    float StarspaceTemperatureFactor { get; }

    /// <summary>
    /// Starspace, hyperspace and probes each have their own energy-use factor.
    /// </summary>
    float StarspaceEnergyUseFactor { get; }
    float HyperspaceEnergyUseFactor { get; }
    float ProbeEnergyUseFactor { get; }
}
