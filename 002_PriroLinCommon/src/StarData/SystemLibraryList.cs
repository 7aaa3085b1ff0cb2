using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.StarData;

/// <summary>
/// The system libraries (a star with its planets) the player has received in one galaxy, stored in
/// its local database and held in memory by star Id.
/// </summary>
public sealed class SystemLibraryList
{
    private readonly string _localDatabase;

    /// <summary>Filled by LoadAllSystemLibraries and Add.</summary>
    public Dictionary<int, SystemLibrary> SystemLibraries { get; } = [];

    public SystemLibraryList(string databasePath)
    {
        _localDatabase = databasePath;
    }

    public async Task LoadAllSystemLibraries()
    {
        using LocalDataContext database = new(_localDatabase);

        foreach (SystemLibrary systemLibrary in await database.SystemLibrary
                     .Include(library => library.Star)
                     .Include(library => library.Planets)
                     .AsNoTracking()
                     .ToListAsync())
            SystemLibraries[systemLibrary.StarId] = systemLibrary;
    }

    /// <summary>
    /// A library already held keeps the object it has, since a system's planets do not change
    /// within a galaxy and PlanetLibrary finds its rows by reference. Only libraries not yet stored
    /// are written.
    /// </summary>
    public async Task Add(IEnumerable<SystemLibrary> systemLibraries)
    {
        if (systemLibraries == null || !systemLibraries.Any()) { return; }

        using LocalDataContext database = new(_localDatabase);

        foreach (SystemLibrary systemLibrary in systemLibraries)
        {
            int starId = systemLibrary.StarId;
            if (!SystemLibraries.TryAdd(starId, systemLibrary)) { continue; }

            if (await database.SystemLibrary.AnyAsync(library => library.StarId == starId)) { continue; }

            // The star itself is normally stored already by StarList; it is then only attached,
            // so that adding the library does not insert it a second time.
            if (await database.Star.AnyAsync(star => star.Id == starId))
                database.Star.Attach(systemLibrary.Star);

            await database.SystemLibrary.AddAsync(systemLibrary);
        }

        await database.SaveChangesAsync();
    }
}
