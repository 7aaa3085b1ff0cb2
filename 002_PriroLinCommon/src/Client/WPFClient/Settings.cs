using Microsoft.EntityFrameworkCore;
using PriroLin.Common.Client.WPFClient.ClientSettings;
using System.IO;

namespace PriroLin.Common.Client.WPFClient
{
    /// <summary>
    /// This class is a wrapper of sorts for the long system of getting and setting data going on with the settings.  This is designed to be initialized once then never used.
    /// </summary>
    public abstract class Settings
    {
        /// <summary>The local path to the settings database.</summary>
        private const string DatabaseLocalPath = ".";
        /// <summary>A non-local path to the database.</summary>
        private static string _databaseNonLocalPath = string.Empty;
        /// <summary>Whether the database should be local (else the user documents folder).</summary>
        private static bool _useLocal = false;

        /// <summary>The identifier of the database.</summary>
        private static string DatabaseFile => _useLocal ? Path.Combine([DatabaseLocalPath, "settings.db"]) : Path.Combine(_databaseNonLocalPath, "settings.db");
       
        /// <summary>The preferences relevant to the client.</summary>
        public static ClientSettings.Preferences Preferences { get; } = new ClientSettings.Preferences();

        /// <summary>The sound preferences for the client.</summary>
        public static ClientSettings.SoundPreferences SoundPreferences { get; } = new ClientSettings.SoundPreferences();

        /// <summary>The macros for the client.</summary>
        public static ClientSettings.Macros Macros { get; } = new ClientSettings.Macros();

        /// <summary>The user dictionary for the client.</summary>
        public static ClientSettings.UserDictionary UserDictionary { get; } = new ClientSettings.UserDictionary();

        #region Public Methods
        /// <summary>
        /// Probes the game-folder database first, because only the preference stored there can say
        /// whether the data belongs in the game folder or in nonLocalDataPath.
        /// </summary>
        public static async Task Initialize(string nonLocalDataPath)
        {
            // Must be set before any load, since DatabaseFile and LoadDatabase read it once
            // _useLocal turns false.
            _databaseNonLocalPath = nonLocalDataPath;
            // Forces DatabaseFile to point at the game folder for the existence check below.
            _useLocal = true;

            //Load from local (if exists) to check which location it'd prefer
            if (File.Exists(DatabaseFile))
            {
                // Values read here stay in the static objects; a later non-local load only
                // overwrites properties that have non-null values.
                await LoadDatabase();
                // If the local file says not to use the game folder, the code falls through and
                // loads the non-local database on top of what was just loaded.
                if (!Preferences.UseGameFolderForData)
                    _useLocal = false;
            }
            else 
                _useLocal = false;

            // Reached both when no local file exists and when the local file opts out of the game
            // folder.
            if (!_useLocal)
                await LoadDatabase();
        }

        /// <summary>
        /// Saves the configuration data to the database
        /// </summary>
        public static async Task Save()
        {
            // Writes to the location in use now, before the preference can move it.
            await SaveInternal();
            // True only when the current location and UseGameFolderForData disagree. For example,
            // with _useLocal true and the preference false, the data is saved locally and then
            // saved again to the non-local path. The old file is left in place.
            if(_useLocal ^ Preferences.UseGameFolderForData)
            {
                // Switches the location for this and all later loads and saves.
                _useLocal = Preferences.UseGameFolderForData;
                if (!_useLocal && !Directory.Exists(_databaseNonLocalPath))
                    Directory.CreateDirectory(_databaseNonLocalPath);
                await SaveInternal();
            }
        }
        #endregion Public Methods

        #region Database Methods
        /// <summary>
        /// Loads all the configuration data.
        /// </summary>
        internal static async Task LoadAll()
        {
            // Each call opens its own context on whichever file DatabaseFile names at that moment.
            using (var settingsDataContext = new ClientSettingsDataContext(DatabaseFile))
            {
                // A migration failure is ignored, so the queries below run against whatever schema
                // the file already has.
                try { await settingsDataContext.Database.MigrateAsync(); } catch
                {
                }
                // An empty table leaves the in-memory defaults untouched. SingleAsync throws if a
                // table holds more than one row.
                if (await settingsDataContext.Preferences.AnyAsync())
                {
                    // Copies values into the existing instance rather than replacing it, so UI
                    // bindings to the static properties stay attached.
                    Preferences.Update(await settingsDataContext.Preferences.SingleAsync());
                }
                if (await settingsDataContext.SoundPreferences.AnyAsync())
                {
                    SoundPreferences.Update(await settingsDataContext.SoundPreferences.SingleAsync());
                }
                if (await settingsDataContext.Macros.AnyAsync())
                {
                    Macros.Update(await settingsDataContext.Macros.SingleAsync());
                }
                if (await settingsDataContext.UserDictionary.AnyAsync())
                {
                    UserDictionary.Update(await settingsDataContext.UserDictionary.SingleAsync());
                }
            }
        }

        /// <summary>
        /// Creates the directory only for the non-local path. The game folder is assumed to exist.
        /// </summary>
        private async static Task LoadDatabase()
        {
            if (!_useLocal && !Directory.Exists(_databaseNonLocalPath))
                Directory.CreateDirectory(_databaseNonLocalPath);

            await LoadAll();
        }

        /// <summary>
        /// Saves all the configuration data.
        /// </summary>
        private async static Task SaveInternal()
        {
            // Uses the location current at call time; Save relies on this to write to two places.
            using (var settingsDataContext = new ClientSettingsDataContext(DatabaseFile))
            {
                try
                {
                    // A migration failure is ignored here too, so a save can still go ahead
                    // against an older schema.
                    try { await settingsDataContext.Database.MigrateAsync(); } catch
                    {
                    }
                    // Each table holds a single row. If one exists it is updated in place;
                    // otherwise the in-memory object is inserted, with its Id of 1.
                    if (await settingsDataContext.Preferences.AnyAsync())
                        settingsDataContext.Preferences.Update(Preferences);
                    else
                        await settingsDataContext.Preferences.AddAsync(Preferences);

                    if (await settingsDataContext.SoundPreferences.AnyAsync())
                        settingsDataContext.SoundPreferences.Update(SoundPreferences);
                    else
                        await settingsDataContext.SoundPreferences.AddAsync(SoundPreferences);

                    if (await settingsDataContext.Macros.AnyAsync())
                        settingsDataContext.Macros.Update(Macros);
                    else
                        await settingsDataContext.Macros.AddAsync(Macros);

                    if (await settingsDataContext.UserDictionary.AnyAsync())
                        settingsDataContext.UserDictionary.Update(UserDictionary);
                    else
                        await settingsDataContext.UserDictionary.AddAsync(UserDictionary);

                    // Commits all four tables in one call. Any exception in this block ends the
                    // save without reaching the caller.
                    await settingsDataContext.SaveChangesAsync();
                }
                catch
                {
                }
            }
        }
        #endregion Database Methods
    }
}
