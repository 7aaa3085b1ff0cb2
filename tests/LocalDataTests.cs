using Xunit;
using System.Collections.ObjectModel;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using PriroLin.Common;
using PriroLin.Common.Client.WPFClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;

namespace PriroLin.Tests;

public sealed class LocalDataTests : IDisposable
{
    private readonly string _folder = Directory.CreateTempSubdirectory("prirolin-galaxy-").FullName;

    private string Database => Path.Combine(_folder, "12 - Orion War", "galaxy_12_345.db");

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }

    private async Task InitializeGalaxy() =>
        await new LocalDataContext(Database).Initialize(new GalaxyInfo { Id = 12, Name = "Orion", NumberOfStars = 3 });

    private static Star NewStar(int id) => new() { Id = id, X = id * 10f, Y = id * 20f, Intensity = 0.5f };

    private static SystemLibrary NewLibrary() => new()
    {
        StarId = 4,
        Star = NewStar(4),
        Planets = [new PlanetStat { PlanetId = "4A", StarId = 4, PlanetLetter = "A" }, new PlanetStat { PlanetId = "4B", StarId = 4, PlanetLetter = "B" }],
    };

    [Fact]
    public async Task InitializeCreatesTheSchemaTheMigrationsDescribe()
    {
        await InitializeGalaxy();

        using LocalDataContext database = new(Database);
        Assert.Equal(database.Database.GetMigrations(), await database.Database.GetAppliedMigrationsAsync());
        Assert.Equal("Orion", database.GalaxyInfo.Single().Name);

        SqliteConnection connection = (SqliteConnection)database.Database.GetDbConnection();
        await connection.OpenAsync();
        foreach (var entityType in database.Model.GetEntityTypes())
        {
            string table = entityType.GetTableName();
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT name FROM pragma_table_info($table) ORDER BY name";
            command.Parameters.AddWithValue("$table", table);
            List<string> columns = [];
            using (SqliteDataReader reader = await command.ExecuteReaderAsync())
                while (await reader.ReadAsync())
                    columns.Add(reader.GetString(0));

            var storeObject = Microsoft.EntityFrameworkCore.Metadata.StoreObjectIdentifier.Table(table, entityType.GetSchema());
            Assert.Equal(entityType.GetProperties().Select(property => property.GetColumnName(storeObject)).Order(StringComparer.Ordinal),
                columns.Order(StringComparer.Ordinal));
        }
    }

    [Fact]
    public void NeitherContextHasPendingModelChanges()
    {
        using ClientSettingsDataContext settings = new(Path.Combine(_folder, "settings.db"));
        using LocalDataContext local = new(Database);

        Assert.False(settings.Database.HasPendingModelChanges());
        Assert.False(local.Database.HasPendingModelChanges());
    }

    [Fact]
    public async Task FullStarDownloadOverAPartialTableKeepsOneRowPerStar()
    {
        await InitializeGalaxy();
        await new StarList(Database).Add([NewStar(1)]);

        Star moved = NewStar(1);
        moved.X = 99f;
        await new StarList(Database).Add([moved, NewStar(2), NewStar(3)]);

        StarList reopened = new(Database);
        await reopened.LoadAllStars();
        Assert.Equal(3, reopened.DatabaseStarCount);
        Assert.Equal(99f, reopened.Stars[1].X);
    }

    [Fact]
    public async Task ColorItemIsKeptThenRemovedAcrossReopening()
    {
        await InitializeGalaxy();
        ColorItemList colors = new(Database);

        await colors.Add(new ColorItem(7, ColorType.Ship, 10, 20, 30));
        Assert.Contains(new ColorItemList(Database).ColorItems, item => item.ColorItemObjectId == 7 && item.Blue == 30);

        await colors.Remove(ColorType.Ship, 7);
        Assert.DoesNotContain(new ColorItemList(Database).ColorItems, item => item.ColorItemObjectId == 7);
    }

    [Fact]
    public void ColorsFileKeepsTheLastColourOfEachObjectAndType()
    {
        ColorsList colors = new();
        colors.ColorItems.AddRange([new ColorItem(1, ColorType.Star, 255, 0, 0), new ColorItem(2, ColorType.Star, 0, 0, 255), new ColorItem(2, ColorType.Star, 0, 255, 0),
            new ColorItem(1, 3, ColorType.MapLineWithEnds, 9, 9, 9), new ColorItem(1, 4, ColorType.MapLineWithEnds, 9, 9, 9)]);
        string file = Path.Combine(_folder, "Colors.xml");

        colors.Serialize(file);
        ColorsList reloaded = new();
        reloaded.LoadFromFile(file);

        Assert.Equal([(1, 0, 0), (2, 0, 255), (1, 3, 9), (1, 4, 9)],
            reloaded.ColorItems.Select(item => (item.ColorItemObjectId, item.ColorItemObjectId2, (int)item.Green)));
    }

    [Fact]
    public async Task SystemLibraryOfAStoredStarComesBackWithItsPlanets()
    {
        await InitializeGalaxy();
        await new StarList(Database).Add([NewStar(4)]);

        await new SystemLibraryList(Database).Add([NewLibrary()]);
        // Entering the star again sends the same library; it is already stored.
        await new SystemLibraryList(Database).Add([NewLibrary()]);

        SystemLibraryList reopened = new(Database);
        await reopened.LoadAllSystemLibraries();

        SystemLibrary stored = Assert.Single(reopened.SystemLibraries.Values);
        Assert.Equal(40f, stored.Star.X);
        Assert.Equal(["4A", "4B"], stored.Planets.Select(planet => planet.PlanetId).Order());
    }

    [Fact]
    public async Task SystemLibraryReceivedAgainKeepsTheHeldLibraryAndPlanets()
    {
        await InitializeGalaxy();
        await new StarList(Database).Add([NewStar(4)]);
        SystemLibraryList libraries = new(Database);

        await libraries.Add([NewLibrary()]);
        SystemLibrary held = libraries.SystemLibraries[4];
        List<PlanetStat> planets = [.. held.Planets];
        await libraries.Add([NewLibrary()]);

        Assert.Same(held, libraries.SystemLibraries[4]);
        Assert.Equal(planets, libraries.SystemLibraries[4].Planets, ReferenceEqualityComparer.Instance);
    }
}
