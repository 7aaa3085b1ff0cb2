using Microsoft.EntityFrameworkCore;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;

namespace PriroLin.Common;

/// <summary>
/// The SQLite file of one galaxy for one player. Its model must stay equal to
/// LocalDataContextModelSnapshot, otherwise Database.MigrateAsync refuses to run.
/// </summary>
public class LocalDataContext : DbContext
{
    /// <summary>The path of the SQLite file.</summary>
    private readonly string _databasePath;

    public LocalDataContext(string databasePath)
    {
        _databasePath = databasePath;
    }

    public DbSet<ColorItem> ColorItem { get; set; }

    public DbSet<GalaxyInfo> GalaxyInfo { get; set; }

    public DbSet<PlanetStat> PlanetStat { get; set; }

    public DbSet<SurveyLibrary> SurveyLibrary { get; set; }

    public DbSet<Star> Star { get; set; }

    public DbSet<SystemLibrary> SystemLibrary { get; set; }

    /// <summary>
    /// Creates the folder and brings the file to the latest migration, then stores the galaxy's
    /// rules, replacing the row of the same galaxy Id if there is one.
    /// </summary>
    public async Task Initialize(GalaxyInfo galaxyInfo)
    {
        string folder = Path.GetDirectoryName(Path.GetFullPath(_databasePath));
        Directory.CreateDirectory(folder);

        await Database.MigrateAsync();

        if (await GalaxyInfo.AnyAsync(storedGalaxyInfo => storedGalaxyInfo.Id == galaxyInfo.Id))
            GalaxyInfo.Update(galaxyInfo);
        else
            await GalaxyInfo.AddAsync(galaxyInfo);

        await SaveChangesAsync();
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite($"Data Source={_databasePath}");
    }

    /// <summary>
    /// GalaxyInfo.cs enables nullable references, which would make its strings required; the
    /// migrations keep them nullable.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasDefaultSchema("main");

        modelBuilder.Entity<GalaxyInfo>(galaxyInfo =>
        {
            galaxyInfo.Property(info => info.Name).IsRequired(false);
            galaxyInfo.Property(info => info.Description).IsRequired(false);
            galaxyInfo.Property(info => info.GreetingMessage).IsRequired(false);
            galaxyInfo.Property(info => info.ImpListString).IsRequired(false);
        });

        modelBuilder.Entity<SurveyLibrary>().HasIndex(surveyLibrary => surveyLibrary.PlanetId);
    }
}
