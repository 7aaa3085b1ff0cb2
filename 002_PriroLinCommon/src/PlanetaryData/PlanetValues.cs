/*
 * Holds one planet's snapshot: population, troops, houses, loan, per-sector employment and
 * capacity, and stock counts. An instance comes either from the long positional constructor or
 * from a DataRow whose column names match the property names. It goes back into a table through
 * ConvertToDataRow, or through UpdateDataRow, which finds the row by PlanetId. Public stored
 * values are written as XML attributes, while the ratio properties are recomputed from stored
 * values on every read and kept out of the XML. Change notification is raised only when
 * OnPropertyChanged is called explicitly.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PriroLin.Common.PlanetaryData
{
    [Serializable]
    public sealed class PlanetValues : INotifyPropertyChanged
    {
        /// <summary>
        /// Private, so XmlSerializer, which handles only public members, leaves this and the next
        /// three identifiers out of the XML; they still pass through the DataRow constructor and
        /// ConvertToDataRow.
        /// </summary>
        [DataMember]
        private int PlanetId { get; set; }

        [DataMember]
        private int StarId { get; set; }

        [DataMember]
        private char PlanetLetter { get; set; }

        [DataMember]
        private string PlanetString { get; set; }

        /// <summary>
        /// Coming from a DataRow this is marked UTC; coming from the positional constructor it
        /// keeps whatever Kind the caller passed.
        /// </summary>
        [XmlAttribute]
        public DateTime LastUpdate { get; set; }

        [XmlAttribute]
        public double TotalPopulation { get; set; }
        [XmlAttribute]
        public double Troops { get; set; }
        [XmlAttribute]
        public double Houses { get; set; }
        [XmlAttribute]
        public double LoanRemaining { get; set; }

        /// <summary>
        /// There are eleven employed counts but only seven capacities: Ag, Ho, Bu and Ue have no
        /// capacity property.
        /// </summary>
        [XmlAttribute]
        public double EmployedHy { get; set; }
        [XmlAttribute]
        public double EmployedAg { get; set; }
        [XmlAttribute]
        public double EmployedSv { get; set; }
        [XmlAttribute]
        public double EmployedMi { get; set; }
        [XmlAttribute]
        public double EmployedEng { get; set; }
        [XmlAttribute]
        public double EmployedRd { get; set; }
        [XmlAttribute]
        public double EmployedAr { get; set; }
        [XmlAttribute]
        public double EmployedSy { get; set; }
        [XmlAttribute]
        public double EmployedHo { get; set; }
        [XmlAttribute]
        public double EmployedBu { get; set; }
        [XmlAttribute]
        public double EmployedUe { get; set; }

        [XmlAttribute]
        public double CapacityHy { get; set; }
        [XmlAttribute]
        public double CapacitySv { get; set; }
        [XmlAttribute]
        public double CapacityMi { get; set; }
        [XmlAttribute]
        public double CapacityEng { get; set; }
        [XmlAttribute]
        public double CapacityRd { get; set; }
        [XmlAttribute]
        public double CapacityAr { get; set; }
        [XmlAttribute]
        public double CapacitySy { get; set; }

        [XmlAttribute]
        public double StockFood { get; set; }
        [XmlAttribute]
        public double StockMetal { get; set; }
        [XmlAttribute]
        public double StockOre { get; set; }
        [XmlAttribute]
        public double StockTax { get; set; }
        [XmlAttribute]
        public double StockConsumerGood { get; set; }

        [XmlAttribute]
        public double StockProbe { get; set; }
        [XmlAttribute]
        public double StockMissile { get; set; }
        [XmlAttribute]
        public double StockTorpedo { get; set; }

        [XmlAttribute]
        public double StockFig { get; set; }
        [XmlAttribute]
        public double StockGun { get; set; }
        [XmlAttribute]
        public double StockTR { get; set; }

        [XmlAttribute]
        public double StockDD { get; set; }
        [XmlAttribute]
        public double StockCR { get; set; }

        [XmlAttribute]
        public double StockBC { get; set; }
        [XmlAttribute]
        public double StockBS { get; set; }

        [XmlAttribute]
        public double StockDN { get; set; }
        [XmlAttribute]
        public double StockSD { get; set; }

        /// <summary>
        /// Each percentage is a plain quotient, not multiplied by 100: capacity 250 over population
        /// 1000 gives 0.25. A zero TotalPopulation gives Infinity, or NaN when the numerator is
        /// also zero, instead of an exception.
        /// </summary>
        [XmlIgnore]
        public double CapacityPercentageHy { get { return CapacityHy / TotalPopulation; } }
        [XmlIgnore]
        public double CapacityPercentageSv { get { return CapacitySv / TotalPopulation; } }
        [XmlIgnore]
        public double CapacityPercentageMi { get { return CapacityMi / TotalPopulation; } }
        [XmlIgnore]
        public double CapacityPercentageEng { get { return CapacityEng / TotalPopulation; } }
        [XmlIgnore]
        public double CapacityPercentageAr { get { return CapacityAr / TotalPopulation; } }
        [XmlIgnore]
        public double CapacityPercentageSy { get { return CapacitySy / TotalPopulation; } }

        /// <summary>
        /// Same quotient for workers actually employed, e.g. EmployedAg 400 of 1000 gives 0.4.
        /// Neither this group nor the capacity group has an Rd ratio, though both Rd counts are
        /// stored.
        /// </summary>
        [XmlIgnore]
        public double ActualPercentageHy { get { return EmployedHy / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageAg { get { return EmployedAg / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageSv { get { return EmployedSv / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageMi { get { return EmployedMi / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageEng { get { return EmployedEng / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageAr { get { return EmployedAr / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageSy { get { return EmployedSy / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageHo { get { return EmployedHo / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageBu { get { return EmployedBu / TotalPopulation; } }
        [XmlIgnore]
        public double ActualPercentageUe { get { return EmployedUe / TotalPopulation; } }

        /// <summary>
        /// Troops count as half a resident here. Example: Houses 900, population 1000 and troops
        /// 200 give 900 / 1100, about 0.82, while Houses 1500 gives 1.36, capped to 1. There is no
        /// lower clamp. With a zero denominator, Houses above 0 gives Infinity, capped to 1, and
        /// Houses 0 gives NaN, which Math.Min passes through.
        /// </summary>
        [XmlIgnore]
        public double HousingHabitability { get { return Math.Min(Houses / (TotalPopulation + (Troops * 0.5)), 1); } }

        [XmlIgnore]
        public double StandardOfLiving
        {
            get
            {
                // Troops weigh 0.65 of a resident here, not the 0.5 used in HousingHabitability.
                double people = TotalPopulation + (Troops * 0.65);

                double standardOfLiving = 0.0;

                // Each sector adds its share of people times a fixed weight, and Rd and Bu workers
                // add nothing. Example: population 1000, no troops, 100 in Sv and 200 in Ag give
                // 0.3 + 0.088 = 0.388. The sum is not capped, so a large Sv share, weighted 3.0,
                // can take it above 1.
                standardOfLiving += (EmployedHy / people) * 0.88;
                standardOfLiving += (EmployedAg / people) * 0.44;
                standardOfLiving += (EmployedSv / people) * 3.0;
                standardOfLiving += (EmployedMi / people) * 0.15;
                standardOfLiving += (EmployedEng / people) * 0.33;
                standardOfLiving += (EmployedAr / people) * 0.40;
                standardOfLiving += (EmployedSy / people) * 0.55;
                standardOfLiving += (EmployedHo / people) * 0.25;
                standardOfLiving += (EmployedUe / people) * 0.10;

                // When people is 0, any sector with zero workers gives 0/0 = NaN, which turns the
                // whole sum into NaN.
                return standardOfLiving;
            }
        }

        /// <summary>
        /// Gives an instance with every value at its default; only code inside the class, or
        /// reflection, can call it.
        /// </summary>
        private PlanetValues() { }

        /// <summary>
        /// Copies each argument into the property of the same name; no value is checked, clamped or
        /// derived.
        /// </summary>
        public PlanetValues(int planetId, int starId, char planetLetter, string planetString, DateTime lastUpdate, double totalPopulation, double troops, double houses, double loanRemaining, double employedHy, double employedAg, double employedSv, double employedMi, double employedEng, double employedRd, double employedAr, double employedSy, double employedHo, double employedBu, double employedUe, double capacityHy, double capacitySv, double capacityMi, double capacityEng, double capacityRd, double capacityAr, double capacitySy, double stockFood, double stockMetal, double stockOre, double stockTax, double stockConsumerGood, double stockProbe, double stockMissile, double stockTorpedo, double stockFig, double stockGun, double stockTR, double stockDD, double stockCR, double stockBC, double stockBS, double stockDN, double stockSD)
        {
            PlanetId = planetId;
            StarId = starId;
            PlanetLetter = planetLetter;
            PlanetString = planetString;
            LastUpdate = lastUpdate;
            TotalPopulation = totalPopulation;
            Troops = troops;
            Houses = houses;
            LoanRemaining = loanRemaining;
            EmployedHy = employedHy;
            EmployedAg = employedAg;
            EmployedSv = employedSv;
            EmployedMi = employedMi;
            EmployedEng = employedEng;
            EmployedRd = employedRd;
            EmployedAr = employedAr;
            EmployedSy = employedSy;
            EmployedHo = employedHo;
            EmployedBu = employedBu;
            EmployedUe = employedUe;
            CapacityHy = capacityHy;
            CapacitySv = capacitySv;
            CapacityMi = capacityMi;
            CapacityEng = capacityEng;
            CapacityRd = capacityRd;
            CapacityAr = capacityAr;
            CapacitySy = capacitySy;
            StockFood = stockFood;
            StockMetal = stockMetal;
            StockOre = stockOre;
            StockTax = stockTax;
            StockConsumerGood = stockConsumerGood;
            StockProbe = stockProbe;
            StockMissile = stockMissile;
            StockTorpedo = stockTorpedo;
            StockFig = stockFig;
            StockGun = stockGun;
            StockTR = stockTR;
            StockDD = stockDD;
            StockCR = stockCR;
            StockBC = stockBC;
            StockBS = stockBS;
            StockDN = stockDN;
            StockSD = stockSD;
        }

        /// <summary>
        /// Reads every column by name, so the row's table must have all of them or the indexer
        /// throws. Convert throws on DBNull in any numeric, char or date column, and ToChar needs a
        /// one-character string, whereas PlanetString turns DBNull into an empty string.
        /// </summary>
        public PlanetValues(DataRow dr)
        {
            PlanetId = Convert.ToInt32(dr["PlanetId"]);
            StarId = Convert.ToInt32(dr["StarId"]);
            PlanetLetter = Convert.ToChar(dr["PlanetLetter"]);
            PlanetString = Convert.ToString(dr["PlanetString"]);

            // SpecifyKind only relabels the stored clock time as UTC; no offset is added or
            // removed.
            LastUpdate = DateTime.SpecifyKind(Convert.ToDateTime(dr["LastUpdate"]), DateTimeKind.Utc);

            TotalPopulation = Convert.ToDouble(dr["TotalPopulation"]);
            Troops = Convert.ToDouble(dr["Troops"]);
            Houses = Convert.ToDouble(dr["Houses"]);
            LoanRemaining = Convert.ToDouble(dr["LoanRemaining"]);

            EmployedHy = Convert.ToDouble(dr["EmployedHy"]);
            EmployedAg = Convert.ToDouble(dr["EmployedAg"]);
            EmployedSv = Convert.ToDouble(dr["EmployedSv"]);
            EmployedMi = Convert.ToDouble(dr["EmployedMi"]);
            EmployedEng = Convert.ToDouble(dr["EmployedEng"]);
            EmployedRd = Convert.ToDouble(dr["EmployedRd"]);
            EmployedAr = Convert.ToDouble(dr["EmployedAr"]);
            EmployedSy = Convert.ToDouble(dr["EmployedSy"]);
            EmployedHo = Convert.ToDouble(dr["EmployedHo"]);
            EmployedBu = Convert.ToDouble(dr["EmployedBu"]);
            EmployedUe = Convert.ToDouble(dr["EmployedUe"]);

            CapacityHy = Convert.ToDouble(dr["CapacityHy"]);
            CapacitySv = Convert.ToDouble(dr["CapacitySv"]);
            CapacityMi = Convert.ToDouble(dr["CapacityMi"]);
            CapacityEng = Convert.ToDouble(dr["CapacityEng"]);
            CapacityRd = Convert.ToDouble(dr["CapacityRd"]);
            CapacityAr = Convert.ToDouble(dr["CapacityAr"]);
            CapacitySy = Convert.ToDouble(dr["CapacitySy"]);

            StockFood = Convert.ToDouble(dr["StockFood"]);
            StockMetal = Convert.ToDouble(dr["StockMetal"]);
            StockOre = Convert.ToDouble(dr["StockOre"]);
            StockTax = Convert.ToDouble(dr["StockTax"]);
            StockConsumerGood = Convert.ToDouble(dr["StockConsumerGood"]);

            StockProbe = Convert.ToDouble(dr["StockProbe"]);
            StockMissile = Convert.ToDouble(dr["StockMissile"]);
            StockTorpedo = Convert.ToDouble(dr["StockTorpedo"]);

            StockFig = Convert.ToDouble(dr["StockFig"]);
            StockGun = Convert.ToDouble(dr["StockGun"]);
            StockTR = Convert.ToDouble(dr["StockTR"]);

            StockDD = Convert.ToDouble(dr["StockDD"]);
            StockCR = Convert.ToDouble(dr["StockCR"]);

            StockBC = Convert.ToDouble(dr["StockBC"]);
            StockBS = Convert.ToDouble(dr["StockBS"]);

            StockDN = Convert.ToDouble(dr["StockDN"]);
            StockSD = Convert.ToDouble(dr["StockSD"]);
        }

        /// <summary>
        /// Builds a filter string from PlanetId, selects the matching row and overwrites it in
        /// place. With no match, indexing [0] throws; with several matches, only the first is
        /// updated.
        /// </summary>
        public void UpdateDataRow(DataTable dt)
        {
            ConvertToDataRow(dt.Select(string.Format("PlanetId = {0}", this.PlanetId))[0]);
        }

        /// <summary>
        /// Writes every property, the four identifiers included, into the given row, so it works
        /// both for filling a fresh row and for refreshing an existing one. The row's table must
        /// have all these columns. LastUpdate goes in with whatever Kind it holds.
        /// </summary>
        public DataRow ConvertToDataRow(DataRow dr)
        {
            dr["PlanetId"] = this.PlanetId;
            dr["StarId"] = this.StarId;
            dr["PlanetLetter"] = this.PlanetLetter;
            dr["PlanetString"] = this.PlanetString;

            dr["LastUpdate"] = this.LastUpdate;

            dr["TotalPopulation"] = this.TotalPopulation;
            dr["Troops"] = this.Troops;
            dr["Houses"] = this.Houses;
            dr["LoanRemaining"] = this.LoanRemaining;

            dr["EmployedHy"] = this.EmployedHy;
            dr["EmployedAg"] = this.EmployedAg;
            dr["EmployedSv"] = this.EmployedSv;
            dr["EmployedMi"] = this.EmployedMi;
            dr["EmployedEng"] = this.EmployedEng;
            dr["EmployedRd"] = this.EmployedRd;
            dr["EmployedAr"] = this.EmployedAr;
            dr["EmployedSy"] = this.EmployedSy;
            dr["EmployedHo"] = this.EmployedHo;
            dr["EmployedBu"] = this.EmployedBu;
            dr["EmployedUe"] = this.EmployedUe;

            dr["CapacityHy"] = this.CapacityHy;
            dr["CapacitySv"] = this.CapacitySv;
            dr["CapacityMi"] = this.CapacityMi;
            dr["CapacityEng"] = this.CapacityEng;
            dr["CapacityRd"] = this.CapacityRd;
            dr["CapacityAr"] = this.CapacityAr;
            dr["CapacitySy"] = this.CapacitySy;

            dr["StockFood"] = this.StockFood;
            dr["StockMetal"] = this.StockMetal;
            dr["StockOre"] = this.StockOre;
            dr["StockTax"] = this.StockTax;
            dr["StockConsumerGood"] = this.StockConsumerGood;

            dr["StockProbe"] = this.StockProbe;
            dr["StockMissile"] = this.StockMissile;
            dr["StockTorpedo"] = this.StockTorpedo;

            dr["StockFig"] = this.StockFig;
            dr["StockGun"] = this.StockGun;
            dr["StockTR"] = this.StockTR;

            dr["StockDD"] = this.StockDD;
            dr["StockCR"] = this.StockCR;

            dr["StockBC"] = this.StockBC;
            dr["StockBS"] = this.StockBS;

            dr["StockDN"] = this.StockDN;
            dr["StockSD"] = this.StockSD;

            // Returning the same row that came in lets the call be used inline, for instance
            // passing the filled row straight on to be added to a table.
            return dr;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No setter here calls this, so code that changes a value must call it with the property
        /// name. The null check skips raising the event when no handler is attached.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
