/*
 * Keeps the survey entries in memory and, when built with a database name, mirrors additions into
 * a LocalDataContext store. The loading constructor reads every stored row sorted by LastUpdate.
 * Both Add overloads append to SurveyLibraries first and then save to the database, but only when
 * _localDatabase is not blank.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.PlanetaryData
{
    [DataContract]
    public sealed class SurveyLibraryList
    {
        /// <summary>
        /// Stays empty with the default constructor, which turns off every database write in Add.
        /// </summary>
        private readonly string _localDatabase = string.Empty;

        [DataMember]
        public Collection<SurveyLibrary> SurveyLibraries { get; set; } = new();

        /// <summary>
        /// Default constructor, needed for client-server communication
        /// </summary>
        public SurveyLibraryList() { }

        public SurveyLibraryList(string localDatabase)
        {
            _localDatabase = localDatabase;
            using LocalDataContext database = new(_localDatabase);

            // AsEnumerable makes the sort run in memory, with the oldest LastUpdate first.
            SurveyLibraries = database.SurveyLibrary
                                      .AsEnumerable()
                                      .OrderBy(surveyLibrary => surveyLibrary.LastUpdate)
                                      .ToCollection();
        }

        public async Task Add(IEnumerable<SurveyLibrary> surveyLibraryList)
        {
            if (surveyLibraryList == null || surveyLibraryList.Any() == false) { return; }

            Collection<SurveyLibrary> newSurveyLibraryList = new();

            foreach (SurveyLibrary newSurveyLibrary in surveyLibraryList)
            {
                // IsMatch ignores Id, and accepted entries go into SurveyLibraries at once, so a
                // repeat later in the same batch is also dropped.
                if (SurveyLibraries.Any(surveyLibrary => surveyLibrary.IsMatch(newSurveyLibrary)) == false)
                {
                    SurveyLibraries.Add(newSurveyLibrary);
                    newSurveyLibraryList.Add(newSurveyLibrary);
                }
            }

            if (string.IsNullOrWhiteSpace(_localDatabase) == false)
            {
                using LocalDataContext database = new(_localDatabase);
                // Only the entries accepted above are stored, all in one SaveChangesAsync call.
                foreach (SurveyLibrary surveyLibrary in newSurveyLibraryList)
                {
                    await database.SurveyLibrary.AddAsync(surveyLibrary);
                }
                await database.SaveChangesAsync();
            }
        }

        public async Task Add(SurveyLibrary surveyLibrary)
        {
            if (surveyLibrary == null) { return; }

            // Unlike the batch overload, this one adds the entry without checking for an existing
            // match.
            SurveyLibraries.Add(surveyLibrary);

            if (string.IsNullOrWhiteSpace(_localDatabase) == false)
            {
                using LocalDataContext database = new(_localDatabase);
                await database.SurveyLibrary.AddAsync(surveyLibrary);
                await database.SaveChangesAsync();
            }
        }
    }
}
