/*
 * Holds one survey entry for a planet: its owner, its population and the time it was last updated,
 * serialisable as a data contract. The constructors fill it from galaxy start data, from an
 * ISurveyGeneric, from a Base or from given values, and IsMatch compares two entries by content.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Common.PlanetaryData
{
    [DataContract]
    public class SurveyLibrary
    {
        [DataMember]
        [Required]
        public string PlanetId { get; set; } = string.Empty;


        /// <summary>
        /// Default constructor, needed for client-server communication
        /// </summary>
        public SurveyLibrary() { }

        /// <summary>
        /// Seeds an unowned entry dated at the galaxy's FlightStart: a habitabilityRating above
        /// zero gives 5000 people, while a rating of 0 or below gives 0.
        /// </summary>
        public SurveyLibrary(IGalaxyInfo galaxyInfo, float habitabilityRating)
        {
            if (galaxyInfo == null) { throw new ArgumentNullException(nameof(galaxyInfo)); }

            OwnerId = -2; // no owner
            Population = habitabilityRating > 0 ? (long)5E+3 : 0; // some initial population, if habitable
            LastUpdate = galaxyInfo.FlightStart;
        }

        /// <summary>
        /// This and the Base constructor copy planet and population but stamp LastUpdate with the
        /// current UTC time, not with a time taken from the source.
        /// </summary>
        public SurveyLibrary(ISurveyGeneric surveyGeneric)
        {
            if (surveyGeneric == null) { throw new ArgumentNullException(nameof(surveyGeneric)); }

            PlanetId = surveyGeneric.PlanetId;
            OwnerId = surveyGeneric.OwnerId;
            Population = surveyGeneric.Population;
            LastUpdate = DateTimeOffset.UtcNow;
        }


        public SurveyLibrary(Base playerBase, int ownerId)
        {
            if (playerBase == null) { throw new ArgumentNullException(nameof(playerBase)); }

            PlanetId = playerBase.PlanetId;
            OwnerId = ownerId;
            Population = playerBase.Population;
            LastUpdate = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// Sets every field, Id included, exactly as given.
        /// </summary>
        public SurveyLibrary(int id, string planetId, int ownerId,
                             long population, DateTimeOffset lastUpdate)
        {
            Id = id;
            PlanetId = planetId;
            OwnerId = ownerId;
            Population = population;
            LastUpdate = lastUpdate;
        }

        #region properties
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int OwnerId { get; set; }

        [DataMember]
        public long Population { get; set; }

        [DataMember]
        public DateTimeOffset LastUpdate { get; set; }
        #endregion

        /// <summary>
        /// Compares all fields except Id, so entries that differ only in Id count as equal; library
        /// must not be null.
        /// </summary>
        public bool IsMatch(SurveyLibrary library) =>
            PlanetId == library.PlanetId &&
            OwnerId == library.OwnerId &&
            Population == library.Population &&
            LastUpdate == library.LastUpdate;
    }
}
