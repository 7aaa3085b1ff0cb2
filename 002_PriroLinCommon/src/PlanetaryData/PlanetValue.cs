using PriroLin.Common.GalaxyData;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData
{
	/// <summary>
	/// Core data for planetary population and industry.
	/// </summary>
	[DataContract]
	[Table("PlanetValue", Schema = "galaxySchema")]
	public class PlanetValue : IPlanetValue, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised only through OnPropertyChanged. None of the auto-properties in this class raise
		/// it when they are set.
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Star ID of linked star.
		/// </summary>
		/// <remarks>Ordinal 1.</remarks>
		[DataMember(Order = 1)]
		public int StarId { get; set; }

		/// <summary>
		/// Concatenation of star ID and planet letter.
		/// </summary>
		/// <remarks>Primary key, Ordinal 0.</remarks>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[DataMember(Order = 0)]
		[Required]
		public string PlanetId { get; set; } = string.Empty;

		/// <summary>
		/// Alphabetic index of planet within star system.
		/// </summary>
		/// <remarks>Ordinal 2.</remarks>
		[DataMember(Order = 2)]
		[Required]
		[MaxLength(1)]
		public string PlanetLetter { get; set; } = string.Empty;

		/// <summary>
		/// Date when this data was written.
		/// </summary>
		/// <remarks>Ordinal 3.</remarks>
		[DataMember(Order = 3)]
		public DateTimeOffset LastUpdate { get; set; }

		/// <summary>
		/// Number of people.
		/// </summary>
		/// <remarks>Usually 10,000s to 1,000,000s. Decimal value.</remarks>
		/// <remarks>Ordinal 4.</remarks>
		[DataMember(Order = 4)]
		public double Population { get; set; }

		/// <summary>
		/// Number of troops available to add to Attacking and Defending fleets as ground forces.
		/// </summary>
		/// <remarks>Ordinal 5.</remarks>
		[DataMember(Order = 5)]
		public double StockTroops { get; set; }

		/// <summary>
		/// Housing capacity.
		/// </summary>
		/// <remarks>Ordinal 6.</remarks>
		[DataMember(Order = 6)]
		public double Houses { get; set; }

		/// <summary>
		/// The CP loan still remaining and unpaid on the outpost.
		/// </summary>
		/// <remarks>Ordinal 7.</remarks>
		[DataMember(Order = 7)]
		public double LoanRemaining { get; set; }

		/// <summary>
		/// Holds number of people employed in hydroponics farming.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 8.</remarks>
		[DataMember(Order = 8)]
		public double EmployedHy { get; set; }

		/// <summary>
		/// Holds number of people employed in ordinary agriculture (farming).
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 9.</remarks>
		[DataMember(Order = 9)]
		public double EmployedAg { get; set; }

		/// <summary>
		/// Holds number of people employed in services.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 10.</remarks>
		[DataMember(Order = 10)]
		public double EmployedSv { get; set; }

		/// <summary>
		/// Holds number of people employed in mining.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 11.</remarks>
		[DataMember(Order = 11)]
		public double EmployedMi { get; set; }

		/// <summary>
		/// Holds number of people employed in general-purpose manufacturing.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 12.</remarks>
		[DataMember(Order = 12)]
		public double EmployedEng { get; set; }

		/// <summary>
		/// Number of people engaged in manufacturing tax materials.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 13.</remarks>
		[DataMember(Order = 13)]
		public double EmployedRd { get; set; }

		/// <summary>
		/// Holds number of people employed in manufacturing weapons.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 14.</remarks>
		[DataMember(Order = 14)]
		public double EmployedAr { get; set; }

		/// <summary>
		/// Holds number of people employed in manufacturing ships.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 15.</remarks>
		[DataMember(Order = 15)]
		public double EmployedSy { get; set; }

		/// <summary>
		/// Number of people engaged in manufacturing consumer goods.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 16.</remarks>
		[DataMember(Order = 16)]
		public double EmployedHo { get; set; }

		/// <summary>
		/// Holds number of people employed in construction.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 17.</remarks>
		[DataMember(Order = 17)]
		public double EmployedBu { get; set; }

		/// <summary>
		/// Holds number of people unemployed; people who need a job.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 18.</remarks>
		[DataMember(Order = 18)]
		public double EmployedUe { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in hydroponics farming on this planet.
		/// </summary>
		/// <remarks>Ordinal 19.</remarks>
		[DataMember(Order = 19)]
		public double CapacityHy { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in services on this planet.
		/// </summary>
		/// <remarks>Ordinal 20.</remarks>
		[DataMember(Order = 20)]
		public double CapacitySv { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in mining on this planet.
		/// </summary>
		/// <remarks>Ordinal 21.</remarks>
		[DataMember(Order = 21)]
		public double CapacityMi { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in general-purpose manufacturing on this planet.
		/// </summary>
		/// <remarks>Ordinal 22.</remarks>
		[DataMember(Order = 22)]
		public double CapacityEng { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in making tax materials on this planet.
		/// </summary>
		/// <remarks>Ordinal 23.</remarks>
		[DataMember(Order = 23)]
		public double CapacityRd { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in manufacturing weapons on this planet.
		/// </summary>
		/// <remarks>Ordinal 24.</remarks>
		[DataMember(Order = 24)]
		public double CapacityAr { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in manufacturing ships on this planet.
		/// </summary>
		/// <remarks>Ordinal 25.</remarks>
		[DataMember(Order = 25)]
		public double CapacitySy { get; set; }

		/// <summary>
		/// Inventory of units of food available for sale. Usually 0 to 50,000.
		/// </summary>
		/// <remarks>Ordinal 26.</remarks>
		[DataMember(Order = 26)]
		public double StockFood { get; set; }

		/// <summary>
		/// Inventory of units of metal available for consumption into heavy industrial factories. Usually small.
		/// </summary>
		/// <remarks>Ordinal 27.</remarks>
		[DataMember(Order = 27)]
		public double StockMetal { get; set; }

		/// <summary>
		/// Inventory of units of metal available for sale. Usually 0 to 50,000.
		/// </summary>
		/// <remarks>Ordinal 28.</remarks>
		[DataMember(Order = 28)]
		public double StockPendingSalesMetal { get; set; }

		/// <summary>
		/// Inventory of units of ore available for purchase. Usually 0 to 50,000.
		/// </summary>
		/// <remarks>Ordinal 29.</remarks>
		[DataMember(Order = 29)]
		public double StockOre { get; set; }

		/// <summary>
		/// Inventory of units of tax available for remission. Usually small.
		/// </summary>
		/// <remarks>Ordinal 30.</remarks>
		[DataMember(Order = 30)]
		public double StockTax { get; set; }

		/// <summary>
		/// Inventory of units of consumer goods (neither metal nor food) sitting ready for sale at the Planetary Exchange. Usually 0 to 50,000.
		/// </summary>
		/// <remarks>Ordinal 31.</remarks>
		[DataMember(Order = 31)]
		public double StockConsumerGood { get; set; }

		/// <summary>
		/// Inventory of Probes. Symbol '@'. Ordnance.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 32.</remarks>
		[DataMember(Order = 32)]
		public double StockProbe { get; set; }

		/// <summary>
		/// Inventory of Missiles. Symbol '&lt;'. Ordnance.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 33.</remarks>
		[DataMember(Order = 33)]
		public double StockMissile { get; set; }

		/// <summary>
		/// Inventory of Torpedoes. Symbol '{'. Ordnance.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 34.</remarks>
		[DataMember(Order = 34)]
		public double StockTorpedo { get; set; }

		/// <summary>
		/// Inventory of Fighters. Symbol '*'. Naval weapon system.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 35.</remarks>
		[DataMember(Order = 35)]
		public double StockFighter { get; set; }

		/// <summary>
		/// Inventory of Guns. Symbol '?'. Ground weapon system.
		/// </summary>
		/// <remarks>Decimal value.</remarks>
		/// <remarks>Ordinal 36.</remarks>
		[DataMember(Order = 36)]
		public double StockGun { get; set; }

		/// <summary>
		/// Inventory of ships. Class 1.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 37.</remarks>
		[DataMember(Order = 37)]
		public double StockShip1 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 2.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 38.</remarks>
		[DataMember(Order = 38)]
		public double StockShip2 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 3.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 39.</remarks>
		[DataMember(Order = 39)]
		public double StockShip3 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 4.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 40.</remarks>
		[DataMember(Order = 40)]
		public double StockShip4 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 5.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 41.</remarks>
		[DataMember(Order = 41)]
		public double StockShip5 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 6.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 42.</remarks>
		[DataMember(Order = 42)]
		public double StockShip6 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 7.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 43.</remarks>
		[DataMember(Order = 43)]
		public double StockShip7 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 8.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 44.</remarks>
		[DataMember(Order = 44)]
		public double StockShip8 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 9.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 45.</remarks>
		[DataMember(Order = 45)]
		public double StockShip9 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 10.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 46.</remarks>
		[DataMember(Order = 46)]
		public double StockShip10 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 11.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 47.</remarks>
		[DataMember(Order = 47)]
		public double StockShip11 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 12.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 48.</remarks>
		[DataMember(Order = 48)]
		public double StockShip12 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 13.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 49.</remarks>
		[DataMember(Order = 49)]
		public double StockShip13 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 14.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 50.</remarks>
		[DataMember(Order = 50)]
		public double StockShip14 { get; set; }

		/// <summary>
		/// Inventory of ships. Class 15.
		/// </summary>
		/// <remarks>Subset of EmployedSy, in play at all locations.</remarks>
		/// <remarks>Ordinal 51.</remarks>
		[DataMember(Order = 51)]
		public double StockShip15 { get; set; }

		/// <summary>
		/// Maximum potential workforce who could work in hydroponics farming on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageHy => CapacityHy / Population;

		/// <summary>
		/// Maximum potential workforce who could work in services on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageSv => CapacitySv / Population;

		/// <summary>
		/// Maximum potential workforce who could work in mining on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageMi => CapacityMi / Population;

		/// <summary>
		/// Maximum potential workforce who could work in general-purpose manufacturing on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageEng => CapacityEng / Population;

		/// <summary>
		/// Maximum potential workforce who could work in manufacturing weapons on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageAr => CapacityAr / Population;

		/// <summary>
		/// Maximum potential workforce who could work in manufacturing ships on this planet expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double CapacityPercentageSy => CapacitySy / Population;

		/// <summary>
		/// Holds number of people employed in hydroponics farming expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageHy => EmployedHy / Population;

		/// <summary>
		/// Holds number of people employed in ordinary agriculture (farming) expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageAg => EmployedAg / Population;

		/// <summary>
		/// Holds number of people employed in services expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageSv => EmployedSv / Population;

		/// <summary>
		/// Holds number of people employed in mining expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageMi => EmployedMi / Population;

		/// <summary>
		/// Holds number of people employed in general-purpose manufacturing expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageEng => EmployedEng / Population;

		/// <summary>
		/// Holds number of people employed in manufacturing weapons expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageAr => EmployedAr / Population;

		/// <summary>
		/// Holds number of people employed in manufacturing ships expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageSy => EmployedSy / Population;

		/// <summary>
		/// Number of people engaged in manufacturing consumer goods expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageHo => EmployedHo / Population;

		/// <summary>
		/// Holds number of people employed in construction expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageBu => EmployedBu / Population;

		/// <summary>
		/// Holds number of people unemployed; people who need a job, expressed as a ratio of the planet's population.
		/// </summary>
		[IgnoreDataMember]
		public double ActualPercentageUe => EmployedUe / Population;

		/// <summary>
		/// Share of residents who have housing, capped at 1.0. Troops count as extra residents,
		/// scaled by HoUsedPerTroop over HoUsedPerCivilian from galaxyInfo. Example: Houses 90,000,
		/// Population 100,000, StockTroops 10,000 and a ratio of 2 give 90,000 / 120,000 = 0.75.
		/// Houses 150,000 would give 1.25, which is capped to 1.0.
		/// </summary>
		public double HousingHabitability(IGalaxyInfo galaxyInfo)
		{
			// Checked before any galaxyInfo member is read, so a null argument throws
			// ArgumentNullException instead of failing inside the formula.
			ArgumentNullException.ThrowIfNull(galaxyInfo);

			// Troops are household members too.
			return Math.Min(Houses / (Population + StockTroops * (galaxyInfo.HoUsedPerTroop / galaxyInfo.HoUsedPerCivilian)), 1.0);
		}

		/// <summary>
		/// Gives the same result as the galaxyInfo overload when relativeTroopHousingCost equals
		/// HoUsedPerTroop / HoUsedPerCivilian, so the ratio can be worked out once and passed in.
		/// With a zero denominator, positive Houses give +Infinity, which is capped to 1.0. Zero
		/// Houses give NaN, which Math.Min passes through.
		/// </summary>
		public double HousingHabitability(double relativeTroopHousingCost)
		{
			// Troops are household members too.
			return Math.Min(Houses / (Population + StockTroops * relativeTroopHousingCost), 1.0);
		}

		/// <summary>
		/// Weighted sum of sector employment shares, each share multiplied by its SOLFactor from
		/// galaxyInfo. Unlike HousingHabitability, the result is not capped, so its range follows
		/// from the factors.
		/// </summary>
		public double StandardOfLiving(IGalaxyInfo galaxyInfo)
		{
			// Checked before the divisor reads galaxyInfo, so a null argument throws
			// ArgumentNullException.
			ArgumentNullException.ThrowIfNull(galaxyInfo);

			// Troops enlarge the divisor without adding employment, so every share shrinks as
			// StockTroops grows. Example: Population 100,000, StockTroops 10,000 and a rate of 0.5
			// give 105,000. EmployedSv 21,000 with SOLFactorSv 2 then adds 0.2 × 2 = 0.4. A zero
			// divisor turns each term into Infinity or NaN, as with the percentage properties
			// above.
			var divisor = (Population + StockTroops * galaxyInfo.SOLTroopToCivilianRate);

			// Attributes
			var res = 0.0;
			// Each line adds one sector's share of the divisor times that sector's weight. The
			// terms are independent, so a sector counts only if it has a line here.
			res += EmployedHy / divisor * galaxyInfo.SOLFactorHy;
			res += EmployedAg / divisor * galaxyInfo.SOLFactorAg;
			res += EmployedSv / divisor * galaxyInfo.SOLFactorSv;
			res += EmployedMi / divisor * galaxyInfo.SOLFactorMi;
			res += EmployedEng / divisor * galaxyInfo.SOLFactorEng;
			res += EmployedAr / divisor * galaxyInfo.SOLFactorAr;
			res += EmployedSy / divisor * galaxyInfo.SOLFactorSy;
			res += EmployedHo / divisor * galaxyInfo.SOLFactorHo;
			res += EmployedUe / divisor * galaxyInfo.SOLFactorUe;

			return res;
		}

		/// <summary>
		/// Shallow copy of every field. All data members are value types or immutable strings, so
		/// later changes to this instance do not reach the copy. The PropertyChanged delegate is
		/// copied as well, so the copy notifies the same subscribers as the original.
		/// </summary>
		public IPlanetValue HistoryClone()
		{
			return (IPlanetValue)MemberwiseClone();
		}

		/// <summary>
		/// Does nothing when nothing is subscribed. Pass the changed member's name, for example
		/// nameof(Population), so listeners can match it to a property.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
