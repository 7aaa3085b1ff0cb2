using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.StarData;

/// <summary>
/// The stars of one galaxy, stored in its local database and held in memory by star Id.
/// </summary>
public sealed class StarList
{
    private readonly string _localDatabase;

    /// <summary>Filled by LoadAllStars and Add.</summary>
    public Dictionary<int, Star> Stars { get; } = [];

    public StarList(string databasePath)
    {
        _localDatabase = databasePath;
    }

    /// <summary>
    /// The number of stars stored in the database, read each time it is asked for.
    /// </summary>
    public int DatabaseStarCount
    {
        get
        {
            using LocalDataContext database = new(_localDatabase);
            return database.Star.Count();
        }
    }

    public async Task LoadAllStars()
    {
        using LocalDataContext database = new(_localDatabase);

        foreach (Star star in await database.Star.AsNoTracking().ToListAsync())
            Stars[star.Id] = star;
    }

    /// <summary>
    /// Stars already stored are updated rather than inserted again: deleting them would cascade
    /// to their system libraries.
    /// </summary>
    public async Task Add(Collection<Star> stars)
    {
        if (stars == null || stars.Count == 0) { return; }

        using LocalDataContext database = new(_localDatabase);
        HashSet<int> storedStarIds = [.. await database.Star.Select(star => star.Id).ToListAsync()];

        foreach (Star star in stars)
        {
            Stars[star.Id] = star;

            if (storedStarIds.Contains(star.Id))
                database.Star.Update(star);
            else
                await database.Star.AddAsync(star);
        }

        await database.SaveChangesAsync();
    }
}
