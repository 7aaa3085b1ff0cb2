using System;
using System.Data;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PriroLin.Common.PlanetaryData
{
	/// <summary>
	/// A class that represents a planets settings set on the users TWOP profile page. This is used during serialization and deserialization.
	/// </summary>
	[Serializable]
	public sealed class PlanetUserSettings : INotifyPropertyChanged
	{
		// Private default constructor to enforce XMLSerialization constructor use.
		// ReSharper disable UnusedMember.Local
		// ReSharper disable UnusedPrivateMember
		private PlanetUserSettings()
		{
			// ReSharper restore UnusedPrivateMember
			// ReSharper restore UnusedMember.Local
		}

		/// <summary>
		/// Instantiates a new instance of the PlanetUserSettings class.
		/// </summary>
		public PlanetUserSettings(
			int planetId,
			int starId,
			char planetLetter,
			string planetString,
			DateTime lastUpdate,
			double conscriptionRate,
			double taxRate,
			int limitImmigration,
			int limitFood,
			int limitTroops,
			int limitOre,
			int limitConsumerGood,
			int limitMissile,
			int limitProbe,
			int limitTorpedo,
			int distressChannel,
			string colonyName,
			int allianceCode,
			double tradeSurplus,
			double laborAssignedAg,
			double laborAssignedSv,
			double laborAssignedMi,
			double laborAssignedEng,
			double laborAssignedAr,
			double laborAssignedRd,
			double laborAssignedSy,
			double engAssignedSv,
			double engAssignedMi,
			double engAssignedEng,
			double engAssignedRd,
			double engAssignedAr,
			double engAssignedSy,
			double syAssignedFig,
			double syAssignedGun,
			double syAssignedTR,
			double syAssignedDD,
			double syAssignedCR,
			double syAssignedBC,
			double syAssignedBS,
			double syAssignedDN,
			double syAssignedSD )
		{
			_planetId = planetId;
			_starId = starId;
			_planetLetter = planetLetter;
			_planetString = planetString;
			_lastUpdate = lastUpdate;
			_conscriptionRate = conscriptionRate;
			_taxRate = taxRate;
			_limitImmigration = limitImmigration;
			_limitFood = limitFood;
			_limitTroops = limitTroops;
			_limitOre = limitOre;
			_limitConsumerGood = limitConsumerGood;
			_limitMissile = limitMissile;
			_limitProbe = limitProbe;
			_limitTorpedo = limitTorpedo;
			_distressChannel = distressChannel;
			_colonyName = colonyName;
			_allianceCode = allianceCode;
			_tradeSurplus = tradeSurplus;
			_laborAssignedAg = laborAssignedAg;
			_laborAssignedSv = laborAssignedSv;
			_laborAssignedMi = laborAssignedMi;
			_laborAssignedEng = laborAssignedEng;
			_laborAssignedRd = laborAssignedRd;
			_laborAssignedAr = laborAssignedAr;
			_laborAssignedSy = laborAssignedSy;
			_engAssignedSv = engAssignedSv;
			_engAssignedMi = engAssignedMi;
			_engAssignedEng = engAssignedEng;
			_engAssignedRd = engAssignedRd;
			_engAssignedAr = engAssignedAr;
			_engAssignedSy = engAssignedSy;
			_syAssignedFig = syAssignedFig;
			_syAssignedGun = syAssignedGun;
			_syAssignedTr = syAssignedTR;
			_syAssignedDd = syAssignedDD;
			_syAssignedCr = syAssignedCR;
			_syAssignedBc = syAssignedBC;
			_syAssignedBs = syAssignedBS;
			_syAssignedDn = syAssignedDN;
			_syAssignedSd = syAssignedSD;

			// Constructor arguments go straight into the fields and skip the setters, so no
			// clamping, trimming or labour validation is applied here and no change events are
			// raised. The derived values are then rebuilt once from the raw fields.
			UpdateAdjustedLimits();
			// Bureaucrat labour must be computed before housing labour, because the housing share
			// is whatever is left after every other share including bureaucrats. Reversing these
			// two calls would leave housing based on a stale bureaucrat value.
			UpdateBureaucratLabor();
			UpdateHousingLabor();
		}

		/// <summary>
		/// /Instantiates a new instance of the PlanetUserSettings class using a data row.
		/// </summary>
		/// <param name="dr">The data row to use.</param>
		public PlanetUserSettings( DataRow dr )
		{
			_planetId = Convert.ToInt32( dr["PlanetId"] );
			_starId = Convert.ToInt32( dr["StarId"] );
			_planetLetter = Convert.ToChar( dr["PlanetLetter"] );
			_planetString = dr["PlanetString"].ToString();
			// The stored time is tagged as UTC without conversion, so the column is assumed to
			// already hold UTC. A DBNull in this or any other numeric column makes the Convert
			// call throw.
			_lastUpdate = DateTime.SpecifyKind( Convert.ToDateTime( dr["LastUpdate"] ), DateTimeKind.Utc );
			_conscriptionRate = Convert.ToDouble( dr["ConscriptionRate"] );
			_taxRate = Convert.ToDouble( dr["TaxRate"] );
			_limitImmigration = Convert.ToInt32( dr["LimitImmigration"] );
			_limitFood = Convert.ToInt32( dr["LimitFood"] );
			_limitTroops = Convert.ToInt32( dr["LimitTroops"] );
			_limitOre = Convert.ToInt32( dr["LimitOre"] );
			_limitConsumerGood = Convert.ToInt32( dr["LimitConsumerGood"] );
			_limitMissile = Convert.ToInt32( dr["LimitMissile"] );
			_limitProbe = Convert.ToInt32( dr["LimitProbe"] );
			_limitTorpedo = Convert.ToInt32( dr["LimitTorpedo"] );
			_distressChannel = Convert.ToInt32( dr["DistressChannel"] );
			_colonyName = dr["ColonyName"].ToString();
			_allianceCode = Convert.ToInt32( dr["AllianceCode"] );
			_tradeSurplus = Convert.ToDouble( dr["TradeSurplus"] );
			_laborAssignedAg = Convert.ToDouble( dr["LaborAssignedAg"] );
			_laborAssignedSv = Convert.ToDouble( dr["LaborAssignedSv"] );
			_laborAssignedMi = Convert.ToDouble( dr["LaborAssignedMi"] );
			_laborAssignedEng = Convert.ToDouble( dr["LaborAssignedEng"] );
			_laborAssignedAr = Convert.ToDouble( dr["LaborAssignedAr"] );
			_laborAssignedRd = Convert.ToDouble( dr["LaborAssignedRd"] );
			_laborAssignedSy = Convert.ToDouble( dr["LaborAssignedSy"] );
			_engAssignedSv = Convert.ToDouble( dr["EngAssignedSv"] );
			_engAssignedMi = Convert.ToDouble( dr["EngAssignedMi"] );
			_engAssignedEng = Convert.ToDouble( dr["EngAssignedEng"] );
			_engAssignedRd = Convert.ToDouble( dr["EngAssignedRd"] );
			_engAssignedAr = Convert.ToDouble( dr["EngAssignedAr"] );
			_engAssignedSy = Convert.ToDouble( dr["EngAssignedSy"] );
			_syAssignedFig = Convert.ToDouble( dr["SyAssignedFig"] );
			_syAssignedGun = Convert.ToDouble( dr["SyAssignedGun"] );
			_syAssignedTr = Convert.ToDouble( dr["SyAssignedTR"] );
			_syAssignedDd = Convert.ToDouble( dr["SyAssignedDD"] );
			_syAssignedCr = Convert.ToDouble( dr["SyAssignedCR"] );
			_syAssignedBc = Convert.ToDouble( dr["SyAssignedBC"] );
			_syAssignedBs = Convert.ToDouble( dr["SyAssignedBS"] );
			_syAssignedDn = Convert.ToDouble( dr["SyAssignedDN"] );
			_syAssignedSd = Convert.ToDouble( dr["SyAssignedSD"] );

			// Same order as the other constructor: adjusted limits first, then bureaucrats, then
			// housing, since housing subtracts the bureaucrat share.
			UpdateAdjustedLimits();
			UpdateBureaucratLabor();
			UpdateHousingLabor();
		}

		/// <summary>
		/// Converts an instance of PlanetUserSettings to a datarow.
		/// </summary>
		/// <param name="dr">The datarow to convert to.</param>
		/// <returns>Converted datarow.</returns>
		public DataRow ConvertToDataRow( DataRow dr )
		{
			dr["PlanetId"] = _planetId;
			dr["StarId"] = _starId;
			dr["PlanetLetter"] = _planetLetter;
			dr["PlanetString"] = _planetString;
			dr["LastUpdate"] = _lastUpdate;
			dr["ConscriptionRate"] = _conscriptionRate;
			dr["TaxRate"] = _taxRate;
			dr["LimitImmigration"] = _limitImmigration;
			dr["LimitFood"] = _limitFood;
			dr["LimitTroops"] = _limitTroops;
			dr["LimitOre"] = _limitOre;
			dr["LimitConsumerGood"] = _limitConsumerGood;
			dr["LimitMissile"] = _limitMissile;
			dr["LimitProbe"] = _limitProbe;
			dr["LimitTorpedo"] = _limitTorpedo;
			dr["DistressChannel"] = _distressChannel;
			dr["ColonyName"] = _colonyName;
			dr["AllianceCode"] = _allianceCode;
			dr["TradeSurplus"] = _tradeSurplus;
			dr["LaborAssignedAg"] = _laborAssignedAg;
			dr["LaborAssignedSv"] = _laborAssignedSv;
			dr["LaborAssignedMi"] = _laborAssignedMi;
			dr["LaborAssignedEng"] = _laborAssignedEng;
			dr["LaborAssignedAr"] = _laborAssignedAr;
			dr["LaborAssignedRd"] = _laborAssignedRd;
			dr["LaborAssignedSy"] = _laborAssignedSy;
			// Housing and bureaucrat labour are written to the row but never read back from it;
			// both are always recomputed on load from the tax rate and the other labour shares.
			dr["LaborAssignedHo"] = LaborAssignedHo;
			dr["LaborAssignedBu"] = LaborAssignedBu;
			dr["EngAssignedSv"] = _engAssignedSv;
			dr["EngAssignedMi"] = _engAssignedMi;
			dr["EngAssignedEng"] = _engAssignedEng;
			dr["EngAssignedRd"] = _engAssignedRd;
			dr["EngAssignedAr"] = _engAssignedAr;
			dr["EngAssignedSy"] = _engAssignedSy;
			dr["SyAssignedFig"] = _syAssignedFig;
			dr["SyAssignedGun"] = _syAssignedGun;
			dr["SyAssignedTR"] = _syAssignedTr;
			dr["SyAssignedDD"] = _syAssignedDd;
			dr["SyAssignedCR"] = _syAssignedCr;
			dr["SyAssignedBC"] = _syAssignedBc;
			dr["SyAssignedBS"] = _syAssignedBs;
			dr["SyAssignedDN"] = _syAssignedDn;
			dr["SyAssignedSD"] = _syAssignedSd;
			return dr;
		}
		#region Properties

		private int _planetId;
		/// <summary>
		/// The planet ID on the ISS.
		/// </summary>
		[XmlAttribute]
		public int PlanetId
		{
			get { return _planetId; }
			set
			{
				_planetId = value;
				OnPropertyChanged( "PlanetId" );
			}
		}

		private int _starId;
		/// <summary>
		/// The star ID on the ISS.
		/// </summary>
		[XmlAttribute]
		public int StarId
		{
			get { return _starId; }
			set
			{
				_starId = value;
				OnPropertyChanged( "StarId" );
			}
		}

		private char _planetLetter;
		/// <summary>
		/// The char value of the letter associated with this planet.
		/// </summary>
		[XmlAttribute]
		public char PlanetLetter
		{
			get { return _planetLetter; }
			set
			{
				_planetLetter = value;
				OnPropertyChanged( "PlanetLetter" );
			}
		}

		private string _planetString;
		/// <summary>
		/// The string representation of this planet - 1A/0.0z type string.
		/// </summary>
		[XmlAttribute]
		public string PlanetString
		{
			get { return _planetString; }
			set
			{
				_planetString = value;
				OnPropertyChanged( "PlanetString" );
			}
		}

		private DateTime _lastUpdate;
		/// <summary>
		/// Returns a datetime representing the last time the planet was updated.
		/// </summary>
		[XmlAttribute]
		public DateTime LastUpdate
		{
			get { return _lastUpdate; }
			set
			{
				_lastUpdate = value;
				OnPropertyChanged( "LastUpdate" );
			}
		}

		private double _conscriptionRate;
		/// <summary>
		/// Returns the conscription rate for this planet.
		/// </summary>
		[XmlAttribute]
		public double ConscriptionRate
		{
			get { return _conscriptionRate; }
			set
			{
				// clamp conscription rate between 0.0 an 1.0
				_conscriptionRate = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("ConscriptionRate");
			}
		}

		private double _taxRate;
		/// <summary>
		/// Returns the tax rate for this planet.
		/// </summary>
		[XmlAttribute]
		public double TaxRate
		{
			get { return _taxRate; }
			set
			{
				// clamp tax rate between 0.0 and 1.0
				_taxRate = SEMath.Clamp( value, 0, 1 );
				// A tax change is routed through OnPropertyChanged, which recomputes the
				// bureaucrat share as 0.10 + tax / 2, so tax 0.4 gives bureaucrats 0.30.
				OnPropertyChanged("TaxRate");
			}
		}

		private int _limitImmigration;
		/// <summary>
		/// The integer value used to limit immigration.
		/// </summary>
		[XmlAttribute]
		public int LimitImmigration
		{
			get { return _limitImmigration; }
			set
			{
				// clamp limit immigration to only positive values
				_limitImmigration = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitImmigration");
			}
		}

		private int _limitFood;
		/// <summary>
		/// The integer value used to limit food.
		/// </summary>
		[XmlAttribute]
		public int LimitFood
		{
			get { return _limitFood; }
			set
			{
				// clamp limit food to only positive values
				_limitFood = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitFood");
			}
		}

		private int _limitTroops;
		/// <summary>
		/// The integer value used to limit troops.
		/// </summary>
		[XmlAttribute]
		public int LimitTroops
		{
			get { return _limitTroops; }
			set
			{
				// clamp limit troops to only positive values
				_limitTroops = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitTroops");
			}
		}

		private int _limitOre;
		/// <summary>
		/// The integer value used to limit ore.
		/// </summary>
		[XmlAttribute]
		public int LimitOre
		{
			get { return _limitOre; }
			set
			{
				// clamp limit ore to only positive values
				_limitOre = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitOre");
			}
		}

		private int _limitConsumerGood;
		/// <summary>
		/// The integer value used to limit consumer goods.
		/// </summary>
		[XmlAttribute]
		public int LimitConsumerGood
		{
			get { return _limitConsumerGood; }
			set
			{
				// clamp limit consumer goods to only positive values
				_limitConsumerGood = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitConsumerGood");
			}
		}

		private int _limitMissile;
		/// <summary>
		/// The integer value used to limit missiles.
		/// </summary>
		[XmlAttribute]
		public int LimitMissile
		{
			get { return _limitMissile; }
			set
			{
				// clamp limit missiles to only positive values
				_limitMissile = SEMath.Clamp( value, 0, int.MaxValue );
				// OnPropertyChanged recomputes LimitMissileAdjusted after this assignment, so the
				// adjusted value follows the raw limit.
				OnPropertyChanged("LimitMissile");
			}
		}

		/// <summary>
		/// Adjusted missiles.
		/// </summary>
		[XmlIgnore]
		public int LimitMissileAdjusted { get; set; }

		private int _limitProbe;
		/// <summary>
		/// The integer value used to limit probes.
		/// </summary>
		[XmlAttribute]
		public int LimitProbe
		{
			get { return _limitProbe; }
			set
			{
				// clamp limit probes to only positive values
				_limitProbe = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitProbe");
			}
		}

		/// <summary>
		/// Adjusted probes.
		/// </summary>
		[XmlIgnore]
		public int LimitProbeAdjusted { get; set; }

		private int _limitTorpedo;
		/// <summary>
		/// The integer value used to limit torpedoes.
		/// </summary>
		[XmlAttribute]
		public int LimitTorpedo
		{
			get { return _limitTorpedo; }
			set
			{
				// clamp limit torpedo to only positive values
				_limitTorpedo = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("LimitTorpedo");
			}
		}

		/// <summary>
		/// Adjusted torpedos.
		/// </summary>
		[XmlIgnore]
		public int LimitTorpedoAdjusted { get; set; }

		private int _distressChannel;
		/// <summary>
		/// Gets or sets the distress call channel for this planet.
		/// </summary>
		[XmlAttribute]
		public int DistressChannel
		{
			get { return _distressChannel; }
			set
			{
				// clamp distress channels to positive values
				_distressChannel = SEMath.Clamp( value, 0, int.MaxValue );
				OnPropertyChanged("DistressChannel");
			}
		}

		private string _colonyName;
		/// <summary>
		/// Gets or sets the name associated with this planet.
		/// </summary>
		[XmlAttribute]
		public string ColonyName
		{
			get { return _colonyName; }
			set
			{
				// trim colony name to 32 chars
				if( value.Length > 32 )
				{
					value = value.Substring( 0, 32 );
				}
				_colonyName = value;
				OnPropertyChanged("ColonyName");
			}
		}

		private int _allianceCode;
		/// <summary>
		/// Gets or sets the value used for distress call alert alliance.
		/// </summary>
		[XmlAttribute]
		public int AllianceCode
		{
			get { return _allianceCode; }
			set
			{
				_allianceCode = SEMath.Clamp( value, 0, 999999 );
				OnPropertyChanged("AllianceCode");
			}
		}

		private double _tradeSurplus;
		/// <summary>
		/// Gets or sets the trade surplus value.
		/// </summary>
		[XmlAttribute]
		public double TradeSurplus
		{
			get { return _tradeSurplus; }
			set
			{
				// clamp trade surplus between 0.0 and 20.0
				_tradeSurplus = SEMath.Clamp( value, 0, 20 );
				OnPropertyChanged("TradeSurplus");
			}
		}

		private double _laborAssignedAg;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedAg
		{
			get { return _laborAssignedAg; }
			set
			{
				// ValidateLaborSettings caps this share so that it plus the current bureaucrat
				// share never exceeds 1.0, and raises negative values to 0. The other labour
				// shares are not counted in that cap.
				_laborAssignedAg = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedAg");
			}
		}

		private double _laborAssignedSv;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedSv
		{
			get { return _laborAssignedSv; }
			set
			{
				_laborAssignedSv = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedSv");
			}
		}

		private double _laborAssignedMi;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedMi
		{
			get { return _laborAssignedMi; }
			set
			{
				_laborAssignedMi = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedMi");
			}
		}

		private double _laborAssignedEng;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedEng
		{
			get { return _laborAssignedEng; }
			set
			{
				_laborAssignedEng = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedEng");
			}
		}

		private double _laborAssignedRd;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedRd
		{
			get { return _laborAssignedRd; }
			set
			{
				_laborAssignedRd = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedRd");
			}
		}

		private double _laborAssignedAr;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedAr
		{
			get { return _laborAssignedAr; }
			set
			{
				_laborAssignedAr = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedAr");
			}
		}

		private double _laborAssignedSy;
		/// <summary>
		/// Gets or sets the labor assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double LaborAssignedSy
		{
			get { return _laborAssignedSy; }
			set
			{
				_laborAssignedSy = ValidateLaborSettings( value );
				OnPropertyChanged("LaborAssignedSy");
			}
		}

		/// <summary>
		/// Gets the labor assigned to housing on this planet.
		/// </summary>
		[XmlIgnore]
		public double LaborAssignedHo
		{
			get { return _laborAssignedHo; }
		}
		/// <summary>
		/// Housing labour is never set from outside; it is always the leftover share computed by
		/// UpdateHousingLabor.
		/// </summary>
		private double _laborAssignedHo;

		/// <summary>
		/// Gets the labor assigned to the bureaucrat class of this planet.
		/// </summary>
		[XmlIgnore]
		public double LaborAssignedBu
		{
			get { return _laborAssignedBu; }
		}
		/// <summary>
		/// Bureaucrat labour is never set from outside; it is always derived from the tax rate by
		/// UpdateBureaucratLabor.
		/// </summary>
		private double _laborAssignedBu;

		private double _engAssignedSv;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedSv
		{
			get { return _engAssignedSv; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedSv = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedSv");
			}
		}

		private double _engAssignedMi;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedMi
		{
			get { return _engAssignedMi; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedMi = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedMi");
			}
		}

		private double _engAssignedEng;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedEng
		{
			get { return _engAssignedEng; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedEng = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedEng");
			}
		}

		private double _engAssignedRd;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedRd
		{
			get { return _engAssignedRd; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedRd = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedRd");
			}
		}

		private double _engAssignedAr;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedAr
		{
			get { return _engAssignedAr; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedAr = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedAr");
			}
		}

		private double _engAssignedSy;
		/// <summary>
		/// Gets or sets the engineers assigned value of this planet.
		/// </summary>
		[XmlAttribute]
		public double EngAssignedSy
		{
			get { return _engAssignedSy; }
			set
			{
				// clamp engineer value between 0.0 and 1.0
				_engAssignedSy = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("EngAssignedSy");
			}
		}

		private double _syAssignedFig;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedFig
		{
			get { return _syAssignedFig; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedFig = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedFig");
			}
		}

		private double _syAssignedGun;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedGun
		{
			get { return _syAssignedGun; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedGun = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedGun");
			}
		}

		private double _syAssignedTr;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedTR
		{
			get { return _syAssignedTr; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedTr = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedTR");
			}
		}

		private double _syAssignedDd;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedDD
		{
			get { return _syAssignedDd; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedDd = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedDD");
			}
		}

		private double _syAssignedCr;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedCR
		{
			get { return _syAssignedCr; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedCr = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedCR");
			}
		}

		private double _syAssignedBc;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedBC
		{
			get { return _syAssignedBc; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedBc = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedBC");
			}
		}

		private double _syAssignedBs;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedBS
		{
			get { return _syAssignedBs; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedBs = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedBS");
			}
		}

		private double _syAssignedDn;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedDN
		{
			get { return _syAssignedDn; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedDn = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedDN");
			}
		}

		private double _syAssignedSd;
		/// <summary>
		/// Gets or sets the shipyard value.
		/// </summary>
		[XmlAttribute]
		public double SyAssignedSD
		{
			get { return _syAssignedSd; }
			set
			{
				// clamp shipyard value between 0.0 and 1.0
				_syAssignedSd = SEMath.Clamp( value, 0, 1 );
				OnPropertyChanged("SyAssignedSD");
			}
		}

		/// <summary>
		/// Gets the total labor assignment.
		/// </summary>
		[XmlIgnore]
		public double LaborTotals
		{
			get { 
				// Both derived shares are refreshed before summing, so the total always reflects
				// the current tax and labour fields. Because housing takes up the remainder, the
				// total is 1.0 unless the other shares exceed it and housing is clamped to 0.
				UpdateBureaucratLabor();
				UpdateHousingLabor();

				return _laborAssignedAg +
				_laborAssignedSv +
				_laborAssignedMi +
				_laborAssignedEng +
				_laborAssignedAr +
				_laborAssignedRd +
				_laborAssignedSy +
				LaborAssignedHo +
				LaborAssignedBu;
			}
		}

		/// <summary>
		/// Gets the total builder assignment.
		/// </summary>
		[XmlIgnore]
		public double EngTotals
		{
			get
			{
				return _engAssignedSv +
				_engAssignedMi +
				_engAssignedEng +
				_engAssignedAr +
				_engAssignedRd +
				_engAssignedSy;
			}
		}

		/// <summary>
		/// Gets the total ship yard assignment.
		/// </summary>
		[XmlIgnore]
		public double SyTotals
		{
			get
			{
				return _syAssignedFig +
				_syAssignedGun +
				_syAssignedTr +
				_syAssignedDd +
				_syAssignedCr +
				_syAssignedBc +
				_syAssignedBs +
				_syAssignedDn +
				_syAssignedSd;
			}
		}

		/// <summary>
		/// Returns true if the labor assigned values add up to 1.0.
		/// </summary>
		[XmlIgnore]
		public bool ValidateLaborTotals
		{
			get
			{
				{
					// The tolerance of 1e-13 absorbs floating-point rounding; for example, 0.1 +
					// 0.2 is not exactly 0.3 as a double.
					return Math.Abs( LaborTotals - 1.0 ) < 0.0000000000001;
				}
			}
		}

		/// <summary>
		/// Returns true if the engineer assigned values add up to 1.0.
		/// </summary>
		[XmlIgnore]
		public bool ValidateEngTotals
		{
			get
			{
				{
					return Math.Abs( EngTotals - 1.0 ) < 0.0000000000001;
				}
			}
		}

		/// <summary>
		/// Returns true if the shipyard assigned values add up to 1.0.
		/// </summary>
		[XmlIgnore]
		public bool ValidateSyTotals
		{
			get
			{
				{
					return Math.Abs( SyTotals - 1.0 ) < 0.0000000000001;
				}
			}
		}

		/// <summary>
		/// Always returns true.
		/// </summary>
		[XmlIgnore]
		public bool ValidateRdTotals
		{
			get
			{
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Returns true if assigned Totals are valid.
		/// </summary>
		[XmlIgnore]
		public bool ValidateAllTotals
		{
			get
			{
				{
					// The research share check is not part of this result.
					return ValidateLaborTotals && ValidateEngTotals && ValidateSyTotals && ValidateSyTotals;
				}
			}
		}
		#endregion

		#region PropertyChange

		/// <summary>
		/// Raised when the value for a defined property is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Allows the forcing of the property changed event to be raised.
		/// </summary>
		public void OnPropertyChanged( string propertyName )
		{
			// Change events are raised before the dependent values are recomputed. A handler
			// therefore sees the new raw value while the adjusted limits or derived labour are
			// still the old ones; separate events follow for any derived value that changes.
			if( PropertyChanged != null )
			{
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
			}

			switch( propertyName )
			{
				case "LimitMissile":
				case "LimitProbe":
				case "LimitTorpedo":
				case "TradeSurplus":
					UpdateAdjustedLimits();
					break;
				case "TaxRate":
					UpdateBureaucratLabor();
					break;

			}

			// Housing is excluded because UpdateHousingLabor itself raises "LaborAssignedHo";
			// without this check it would re-enter itself. "LaborAssignedBu" does pass this check,
			// so a tax change also refreshes housing through the bureaucrat event.
			if( propertyName.StartsWith( "LaborAssigned" ) && propertyName != "LaborAssignedHo" )
			{
				UpdateHousingLabor();
			}
		}

		private double ValidateLaborSettings( double value )
		{
			// Example: with bureaucrats at 0.30, a requested 0.9 is stored as 0.7.
			if( value + LaborAssignedBu > 1.0 )
			{
				return 1.0 - LaborAssignedBu;
			}

			return value < 0 ? 0 : value;
		}

		/// <summary>
		/// Updates how much labor is assigned in the housing section based on the other labor values.
		/// </summary>
		private void UpdateHousingLabor()
		{
			// Housing is whatever is left of 1.0 after all other shares, floored at 0. Example:
			// shares summing to 0.6 plus bureaucrats at 0.3 leave housing at 0.1. The upper bound
			// of 100 never applies, because the remainder cannot exceed 1.0 while the other shares
			// are non-negative.
			var newLabor = SEMath.Clamp( 1.0 - _laborAssignedAg -
									_laborAssignedSv -
									_laborAssignedMi -
									_laborAssignedEng -
									_laborAssignedAr -
									_laborAssignedRd -
									_laborAssignedSy - LaborAssignedBu, 0, 100 );

			// The event is raised only when the value moves by more than 1e-13, so repeated
			// recalculation with the same inputs stays silent.
			if( Math.Abs( newLabor - _laborAssignedHo ) > 0.0000000000001 )
			{
				_laborAssignedHo = newLabor;
				OnPropertyChanged( "LaborAssignedHo" );
			}
		}

		/// <summary>
		/// Calculates bureaucrats.
		/// </summary>
		private void UpdateBureaucratLabor()
		{
			// Bureaucrats take a base 10% plus half the tax rate. Example: tax 0.2 gives 0.10 +
			// 0.10 = 0.20; tax 1.0 gives 0.60.
			var newLabor = 0.10 + (_taxRate / 2);

			if( Math.Abs( newLabor - _laborAssignedBu ) > 0.0000000000001 )
			{
				_laborAssignedBu = newLabor;
				OnPropertyChanged( "LaborAssignedBu" );
			}
		}

		/// <summary>
		/// Calculates new limits based on trade surplus.
		/// </summary>
		private void UpdateAdjustedLimits()
		{
			// The surplus acts as a multiplier on top of the base limit, rounded up. Example:
			// limit 10 with surplus 0.25 gives 12.5, which becomes 13. Large limits combined with
			// a surplus up to 20 can exceed the int range before the cast.
			LimitMissileAdjusted = (int)Math.Ceiling( _limitMissile + ( _limitMissile * _tradeSurplus ) );
			LimitProbeAdjusted = (int)Math.Ceiling( _limitProbe + ( _limitProbe * _tradeSurplus ) );
			LimitTorpedoAdjusted = (int)Math.Ceiling( _limitTorpedo + ( _limitTorpedo * _tradeSurplus ) );
		}

		#endregion
	}
}
