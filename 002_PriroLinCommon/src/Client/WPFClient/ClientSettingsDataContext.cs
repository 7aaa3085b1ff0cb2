using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.Client.WPFClient;

/// <summary>
/// The SQLite settings file of the client. Its model must stay equal to
/// ClientSettingsDataContextModelSnapshot, otherwise Database.MigrateAsync refuses to run.
/// </summary>
public class ClientSettingsDataContext : DbContext
{
    /// <summary>The path of the SQLite file.</summary>
    private readonly string _databaseFile;

    public ClientSettingsDataContext(string databaseFile)
    {
        _databaseFile = databaseFile;
    }

    public DbSet<ClientSettings.Preferences> Preferences { get; set; }

    public DbSet<ClientSettings.SoundPreferences> SoundPreferences { get; set; }

    public DbSet<ClientSettings.Macros> Macros { get; set; }

    public DbSet<ClientSettings.UserDictionary> UserDictionary { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite($"Data Source={_databaseFile}");
    }

    /// <summary>
    /// The migrations place every table in the "main" schema.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasDefaultSchema("main");
    }
}
