using Xunit;
using Microsoft.Data.Sqlite;
using PriroLin.Common.Client.WPFClient;

namespace PriroLin.Tests;

/// <summary>Settings is static, so these tests must not run in parallel with each other.</summary>
[CollectionDefinition(nameof(ClientSettingsTests), DisableParallelization = true)]
public sealed class ClientSettingsCollection;

[Collection(nameof(ClientSettingsTests))]
public sealed class ClientSettingsTests : IDisposable
{
    private readonly string _userFolder = Directory.CreateTempSubdirectory("prirolin-settings-").FullName;

    private string UserFolderFile => Path.Combine(_userFolder, "settings.db");

    /// <summary>Settings treats the working directory as the game folder.</summary>
    private static readonly string GameFolderFile = Path.GetFullPath("settings.db");

    public ClientSettingsTests()
    {
        File.Delete(GameFolderFile);
        Settings.Preferences.UseGameFolderForData = false;
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        File.Delete(GameFolderFile);
        Directory.Delete(_userFolder, true);
    }

    [Fact]
    public async Task SavedSettingsComeBackOnAFreshLoad()
    {
        await Settings.Initialize(_userFolder);
        Settings.Preferences.RightPanelClearDelay = 42;
        Settings.Macros.Macro3 = "scan 12";
        Settings.UserDictionary.CustomDictionaryWords = "abc,zorg,";
        await Settings.Save();

        // Only the file can bring these values back.
        Settings.Preferences.RightPanelClearDelay = 7;
        Settings.Macros.Macro3 = string.Empty;
        Settings.UserDictionary.CustomDictionaryWords = "abc,";
        await Settings.Initialize(_userFolder);

        Assert.Equal(42, Settings.Preferences.RightPanelClearDelay);
        Assert.Equal("scan 12", Settings.Macros.Macro3);
        Assert.Equal("abc,zorg,", Settings.UserDictionary.CustomDictionaryWords);
        Assert.False(File.Exists(GameFolderFile));
    }

    [Fact]
    public async Task UseGameFolderForDataMovesWhereSettingsAreWritten()
    {
        await Settings.Initialize(_userFolder);
        Settings.Preferences.UseGameFolderForData = true;
        Settings.Macros.Macro1 = "first";
        // Written to the user folder first, then again to the game folder.
        await Settings.Save();
        Assert.True(File.Exists(GameFolderFile));

        // From now on only the game folder is written.
        Settings.Macros.Macro1 = "second";
        await Settings.Save();
        Assert.Equal("first", ReadMacro1(UserFolderFile));
        Assert.Equal("second", ReadMacro1(GameFolderFile));

        // The game-folder file says to stay there, so the user folder is no longer read.
        Settings.Macros.Macro1 = string.Empty;
        await Settings.Initialize(_userFolder);
        Assert.Equal("second", Settings.Macros.Macro1);

        // Turned off again, the settings go to a user folder that no load has made yet.
        var newUserFolder = Path.Combine(_userFolder, "moved");
        await Settings.Initialize(newUserFolder);
        Settings.Preferences.UseGameFolderForData = false;
        await Settings.Save();
        Assert.Equal("second", ReadMacro1(Path.Combine(newUserFolder, "settings.db")));
    }

    private static string ReadMacro1(string databaseFile)
    {
        using ClientSettingsDataContext database = new(databaseFile);
        return database.Macros.Single().Macro1;
    }
}
