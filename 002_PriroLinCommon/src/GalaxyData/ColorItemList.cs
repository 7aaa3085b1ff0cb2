/*
 * Keeps a serializable in-memory list of color items and, when built with a local database
 * argument, mirrors every add and remove into that database. The database constructor loads all
 * stored items; the parameterless one starts empty with no database, so changes stay in memory.
 * Each add first removes any existing items that base-match the new ones, so adding acts as a
 * replace. Every database write opens and disposes its own context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.GalaxyData;

[DataContract]
public sealed class ColorItemList
{
  /// <summary>
  /// An empty or whitespace value means no database, and every write method checks for this before
  /// touching storage.
  /// </summary>
  private readonly string _localDatabase = string.Empty;

  [DataMember]
  public Collection<ColorItem> ColorItems { get; set; } = [];

  public ColorItemList()
  {

  }

  public ColorItemList(string localDatabase)
  {
    _localDatabase = localDatabase;

    using LocalDataContext database = new LocalDataContext(_localDatabase);

    // Sorted by type, then by id within each type.
    ColorItems = database.ColorItem
      .OrderBy(colorItem => colorItem.Type)
      .ThenBy(colorItem => colorItem.Id)
      .ToCollection();
  }

  #region Public methods

  public async Task Add(IReadOnlyCollection<ColorItem>? colorItems)
  {
    if (colorItems is null || !colorItems.Any())
    {
      return;
    }

    // Clears base-matching entries from both the list and the database first, so re-adding an item
    // does not leave a duplicate.
    await Remove(colorItems);

    foreach (ColorItem colorItem in colorItems)
    {
      ColorItems.Add(colorItem);
    }

    if (!string.IsNullOrWhiteSpace(_localDatabase))
    {
      using LocalDataContext database = new LocalDataContext(_localDatabase);

      foreach (ColorItem colorItem in colorItems)
      {
        await database.ColorItem.AddAsync(colorItem);
      }

      // The in-memory list is already updated by the time this save runs.
      await database.SaveChangesAsync();
    }
  }

  public async Task Add(ColorItem? colorItem)
  {
    if (colorItem is null)
    {
      return;
    }

    await Remove(colorItem);

    ColorItems.Add(colorItem);

    if (!string.IsNullOrWhiteSpace(_localDatabase))
    {
      using LocalDataContext database = new LocalDataContext(_localDatabase);

      await database.ColorItem.AddAsync(colorItem);
      await database.SaveChangesAsync();
    }
  }

  //--------------------------------------------------------------------------------

  public async Task Remove(ColorType colorType, int id)
  {
    // This lazy query is fully enumerated into a separate list inside Remove before any item is
    // taken out of ColorItems.
    await Remove(ColorItems.Where(colorItem => colorItem.ColorItemObjectId == id && colorItem.Type == colorType));
  }

  public async Task Remove(IEnumerable<ColorItem> colorItems)
  {
    if (colorItems is null || !colorItems.Any())
    {
      return;
    }

    List<ColorItem> removeColorItemList = [];

    foreach (ColorItem colorItem in colorItems)
    {
      // Each input item collects every stored item it base-matches, so one input can remove
      // several entries.
      removeColorItemList.AddRange(ColorItems.Where(colorItem.IsBaseMatch));
    }

    if (removeColorItemList.Count == 0)
    {
      return;
    }

    // Walks backwards so that RemoveAt does not shift the items still to be visited.
    for (int index = ColorItems.Count - 1; index >= 0; index--)
    {
      if (removeColorItemList.Contains(ColorItems[index]))
      {
        ColorItems.RemoveAt(index);
      }
    }

    if (!string.IsNullOrWhiteSpace(_localDatabase))
    {
      using LocalDataContext database = new LocalDataContext(_localDatabase);

      foreach (ColorItem colorItem in removeColorItemList)
      {
        // The fresh context tracks none of these instances, so each is attached before being
        // marked for deletion.
        database.Attach(colorItem);
      }

      database.ColorItem.RemoveRange(removeColorItemList);

      await database.SaveChangesAsync();
    }
  }

  public async Task Remove(ColorItem colorItem)
  {
    if (colorItem is null)
    {
      return;
    }

    // Same steps as the collection overload, for a single item.
    List<ColorItem> removeColorItemList = ColorItems.Where(colorItem.IsBaseMatch).ToList();

    if (removeColorItemList.Count == 0)
    {
      return;
    }

    for (int index = ColorItems.Count - 1; index >= 0; index--)
    {
      if (removeColorItemList.Contains(ColorItems[index]))
      {
        ColorItems.RemoveAt(index);
      }
    }

    if (!string.IsNullOrWhiteSpace(_localDatabase))
    {
      using LocalDataContext database = new LocalDataContext(_localDatabase);

      foreach (ColorItem removeColorItem in removeColorItemList)
      {
        database.Attach(removeColorItem);
      }

      database.ColorItem.RemoveRange(removeColorItemList);

      await database.SaveChangesAsync();
    }
  }

  #endregion
}
