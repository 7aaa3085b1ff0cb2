/*
 * Holds one planet's stored and transmitted figures and derives two views from them. The persisted
 * properties carry DataMember orders 0 to 25 for the data-contract serializer, and the entity
 * mapping uses PlanetId as the key. YearLength and Atmosphere are computed on each read and kept
 * out of both the mapping and the contract. For example, an Orbit of 4 gives sqrt(64) = 8, times
 * 365.2421896698, which is about 2921.9 days.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData
{
	/// <summary>
	/// Physical, orbital and atmosphere figures for one planet. Stored locally (table PlanetStat)
	/// and sent by the server.
	/// </summary>
	[DataContract]
	public sealed class PlanetStat : IPlanetLocation
	{
		#region Properties

		/// <summary>
		/// The key is given by the server, in the form the surveys use, so the database does not
		/// generate it.
		/// </summary>
		[DataMember(Order = 0)]
		[Key]
		public string PlanetId { get; set; }

		/// <summary>
		/// The Order values fix the element sequence of the data contract, so changing or reusing
		/// one changes the wire format.
		/// </summary>
		[DataMember(Order = 1)]
		public int StarId { get; set; }

		[DataMember(Order = 2)]
		public int GalaxyId { get; set; }

		/// <summary>
		/// Required together with MaxLength(1) means the stored letter must be present and at most
		/// one character long.
		/// </summary>
		[DataMember(Order = 3)]
		[Required]
		[MaxLength(1)]
		public string PlanetLetter { get; set; }

		[DataMember(Order = 4)]
		public PlanetType Type { get; set; }

		[DataMember(Order = 5)]
		public float Orbit { get; set; }

		[DataMember(Order = 6)]
		public float StartLocation { get; set; }

		[DataMember(Order = 7)]
		public float HabitabilityRating { get; set; }

		[DataMember(Order = 8)]
		public float MetalRating { get; set; }

		[DataMember(Order = 9)]
		public float Mass { get; set; }

		[DataMember(Order = 10)]
		public float Radius { get; set; }

		[DataMember(Order = 11)]
		public float Gravity { get; set; }

		[DataMember(Order = 12)]
		public float Pressure { get; set; }

		[DataMember(Order = 13)]
		public float MinTemp { get; set; }

		[DataMember(Order = 14)]
		public float MaxTemp { get; set; }

		[DataMember(Order = 15)]
		public float DayLength { get; set; }

		#region Atmosphere

		[DataMember(Order = 16)]
		public float Methane { get; set; }

		[DataMember(Order = 17)]
		public float CarbonDioxide { get; set; }

		[DataMember(Order = 18)]
		public float Nitrogen { get; set; }

		[DataMember(Order = 19)]
		public float Hydrogen { get; set; }

		[DataMember(Order = 20)]
		public float Oxygen { get; set; }

		[DataMember(Order = 21)]
		public float Chlorine { get; set; }

		[DataMember(Order = 22)]
		public float Ammonia { get; set; }

		[DataMember(Order = 23)]
		public float SulfuricAcid { get; set; }

		[DataMember(Order = 24)]
		public float NobleGases { get; set; }

		[DataMember(Order = 25)]
		public float Helium { get; set; }
		#endregion
		#endregion

		#region Derived Properties
		/// <summary>
		/// In Earth days, from the orbit in AU by Kepler's third law.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public float YearLength { get { return (float)(Math.Sqrt(Math.Pow(Orbit, 3)) * 365.2421896698); } }

		/// <summary>
		/// Builds a new dictionary on every read, so changes made to it do not reach the gas
		/// properties.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public SerializableDictionary<string, float> Atmosphere
		{
			get
			{
				// The keys are display names, with spaces in two-word gases, not the property
				// names.
				var atmosphere = new List<KeyValuePair<string, float>>();
				atmosphere.Add(new KeyValuePair<string, float>("Methane", Methane));
				atmosphere.Add(new KeyValuePair<string, float>("Carbon Dioxide", CarbonDioxide));
				atmosphere.Add(new KeyValuePair<string, float>("Nitrogen", Nitrogen));
				atmosphere.Add(new KeyValuePair<string, float>("Hydrogen", Hydrogen));
				atmosphere.Add(new KeyValuePair<string, float>("Oxygen", Oxygen));
				atmosphere.Add(new KeyValuePair<string, float>("Chlorine", Chlorine));
				atmosphere.Add(new KeyValuePair<string, float>("Ammonia", Ammonia));
				atmosphere.Add(new KeyValuePair<string, float>("Sulfuric Acid", SulfuricAcid));
				atmosphere.Add(new KeyValuePair<string, float>("Noble Gases", NobleGases));
				atmosphere.Add(new KeyValuePair<string, float>("Helium", Helium));

				// Walks backwards so that RemoveAt does not shift entries not yet visited. Only
				// exact zeros are dropped; negative values stay and sort last.
				for (var i = atmosphere.Count - 1; i >= 0; i--)
					if (atmosphere[i].Value == 0f)
						atmosphere.RemoveAt(i);

				// OrderBy is stable, so gases with equal values keep the listing order above. For
				// example, Nitrogen 78 and Oxygen 21, with all else 0, yields Nitrogen and then
				// Oxygen.
				var sorted = from atm in atmosphere orderby atm.Value descending select atm;
				var result = new SerializableDictionary<string, float>();

				// Entries are added in descending order of value.
				foreach(var item in sorted)
					result.Add(item.Key, item.Value);
				return result;
			}
		}
		#endregion
	}
}
