using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace PriroLin.Common.PlanetaryData
{
	/// <summary>
	/// Physical, orbital and atmosphere figures for one planet, loaded from a database row and sent
	/// as XML.
	/// </summary>
	[Serializable]
	public sealed class PlanetStats
	{
		private PlanetStats() //for XML Serializer
		{ }

		/// <summary>
		/// Takes the values in the same order as the properties, so the arguments must not be
		/// shuffled.
		/// </summary>
		public PlanetStats(int planetId, int starId, int galaxyId, char planetLetter, string planetString, int ownerId, float orbit, float startLocation, float hab, float met, int planetType, float mass, float radius, float gravity, float pressure, float minTemp, float maxTemp, float dayLength, float methane, float carbonDioxide, float nitrogen, float hydrogen, float oxygen, float chlorine, float ammonia, float sulfuricAcid, float nobleGases, float helium)
		{
			PlanetId = planetId;
			StarId = starId;
			GalaxyId = galaxyId;
			PlanetLetter = planetLetter;
			PlanetString = planetString;
			OwnerId = ownerId;
			Orbit = orbit;
			StartLocation = startLocation;
			Hab = hab;
			Met = met;
			PlanetType = planetType;
			Mass = mass;
			Radius = radius;
			Gravity = gravity;
			Pressure = pressure;
			MinTemp = minTemp;
			MaxTemp = maxTemp;
			DayLength = dayLength;
			Methane = methane;
			CarbonDioxide = carbonDioxide;
			Nitrogen = nitrogen;
			Hydrogen = hydrogen;
			Oxygen = oxygen;
			Chlorine = chlorine;
			Ammonia = ammonia;
			SulfuricAcid = sulfuricAcid;
			NobleGases = nobleGases;
			Helium = helium;
		}

		/// <summary>
		/// All columns must be present and non-null; Convert throws on DBNull for char and numeric
		/// types.
		/// </summary>
		public PlanetStats(DataRow dr)
		{
			PlanetId = Convert.ToInt32(dr["PlanetId"]);
			StarId = Convert.ToInt32(dr["StarId"]);
			GalaxyId = Convert.ToInt32(dr["GalaxyId"]);
			PlanetLetter = Convert.ToChar(dr["PlanetLetter"]);
			PlanetString = Convert.ToString(dr["PlanetString"]);
			OwnerId = Convert.ToInt32(dr["OwnerId"]);
			Orbit = Convert.ToSingle(dr["Orbit"]);
			StartLocation = Convert.ToSingle(dr["StartLocation"]);
			Hab = Convert.ToSingle(dr["Hab"]);
			Met = Convert.ToSingle(dr["Met"]);
			PlanetType = Convert.ToInt32(dr["PlanetType"]);
			Mass = Convert.ToSingle(dr["Mass"]);
			Radius = Convert.ToSingle(dr["Radius"]);
			Gravity = Convert.ToSingle(dr["Gravity"]);
			Pressure = Convert.ToSingle(dr["Pressure"]);
			MinTemp = Convert.ToSingle(dr["MinTemp"]);
			MaxTemp = Convert.ToSingle(dr["MaxTemp"]);
			DayLength = Convert.ToSingle(dr["DayLength"]);
			Methane = Convert.ToSingle(dr["Methane"]);
			CarbonDioxide = Convert.ToSingle(dr["CarbonDioxide"]);
			Nitrogen = Convert.ToSingle(dr["Nitrogen"]);
			Hydrogen = Convert.ToSingle(dr["Hydrogen"]);
			Oxygen = Convert.ToSingle(dr["Oxygen"]);
			Chlorine = Convert.ToSingle(dr["Chlorine"]);
			Ammonia = Convert.ToSingle(dr["Ammonia"]);
			SulfuricAcid = Convert.ToSingle(dr["SulfuricAcid"]);
			NobleGases = Convert.ToSingle(dr["NobleGases"]);
			Helium = Convert.ToSingle(dr["Helium"]);
		}

		#region Properties

		[XmlAttribute]
		public int PlanetId { get; set; }

		[XmlAttribute]
		public int StarId { get; set; }

		[XmlAttribute]
		public int GalaxyId { get; set; }

		[XmlAttribute]
		public char PlanetLetter { get; set; }

		[XmlAttribute]
		public string PlanetString { get; set; }

		[XmlAttribute]
		public int OwnerId { get; set; }

		[XmlAttribute]
		public float Orbit { get; set; }

		[XmlAttribute]
		public float StartLocation { get; set; }

		[XmlAttribute]
		public float Hab { get; set; }

		[XmlAttribute]
		public float Met { get; set; }

		[XmlAttribute]
		public int PlanetType { get; set; }

		[XmlAttribute]
		public float Mass { get; set; }

		[XmlAttribute]
		public float Radius { get; set; }

		[XmlAttribute]
		public float Gravity { get; set; }

		[XmlAttribute]
		public float Pressure { get; set; }

		[XmlAttribute]
		public float MinTemp { get; set; }

		[XmlAttribute]
		public float MaxTemp { get; set; }

		[XmlAttribute]
		public float DayLength { get; set; }

		#region Atmosphere

		[XmlAttribute]
		public float Methane { get; set; }

		[XmlAttribute]
		public float CarbonDioxide { get; set; }

		[XmlAttribute]
		public float Nitrogen { get; set; }

		[XmlAttribute]
		public float Hydrogen { get; set; }

		[XmlAttribute]
		public float Oxygen { get; set; }

		[XmlAttribute]
		public float Chlorine { get; set; }

		[XmlAttribute]
		public float Ammonia { get; set; }

		[XmlAttribute]
		public float SulfuricAcid { get; set; }

		[XmlAttribute]
		public float NobleGases { get; set; }

		[XmlAttribute]
		public float Helium { get; set; }
		#endregion
		#endregion

		#region Non-Serializabled Properties
		[XmlIgnore]
		public double YearLength { get { return Math.Sqrt(Math.Pow(Orbit, 3)) * 365.2421896698; } }

		[XmlIgnore]
		public SerializableDictionary<string, float> Atmosphere
		{
			get
			{
				// Keys are display names with spaces, not the property names.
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

				// Walks backwards so RemoveAt does not shift entries that are still to be checked.
				for (var i = atmosphere.Count - 1; i >= 0; i--)
					if (atmosphere[i].Value == 0f)
						atmosphere.RemoveAt(i);

				// Largest share first; Dictionary keeps insertion order while nothing is removed,
				// so callers see that order.
				var sorted = from atm in atmosphere orderby atm.Value descending select atm;
				var result = new SerializableDictionary<string, float>();

				foreach(var item in sorted)
					result.Add(item.Key, item.Value);
				return result;
			}
		}
		#endregion

		/// <summary>
		/// Fills the given row in place and returns that same row; the table must have every
		/// column.
		/// </summary>
		public DataRow ConvertToDataRow(DataRow dr)
		{
			dr["PlanetId"] = PlanetId;
			dr["StarId"] = StarId;
			dr["GalaxyId"] = GalaxyId;
			dr["PlanetLetter"] = PlanetLetter;
			dr["PlanetString"] = PlanetString;
			dr["OwnerId"] = OwnerId;
			dr["Orbit"] = Orbit;
			dr["StartLocation"] = StartLocation;
			dr["Hab"] = Hab;
			dr["Met"] = Met;
			dr["PlanetType"] = PlanetType;
			dr["Mass"] = Mass;
			dr["Radius"] = Radius;
			dr["Gravity"] = Gravity;
			dr["Pressure"] = Pressure;
			dr["MinTemp"] = MinTemp;
			dr["MaxTemp"] = MaxTemp;
			dr["DayLength"] = DayLength;
			dr["Methane"] = Methane;
			dr["CarbonDioxide"] = CarbonDioxide;
			dr["Nitrogen"] = Nitrogen;
			dr["Hydrogen"] = Hydrogen;
			dr["Oxygen"] = Oxygen;
			dr["Chlorine"] = Chlorine;
			dr["Ammonia"] = Ammonia;
			dr["SulfuricAcid"] = SulfuricAcid;
			dr["NobleGases"] = NobleGases;
			dr["Helium"] = Helium;
			return dr;
		}
	}
}
