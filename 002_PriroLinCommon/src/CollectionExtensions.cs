/*
 * Copies any sequence into a new list and wraps that list, so later changes to the source sequence
 * do not show through the returned collection.
 */
using System.Collections.ObjectModel;

namespace PriroLin.Common;

public static class CollectionExtensions
{
    public static Collection<T> ToCollection<T>(this IEnumerable<T> enumerable)
    {
        return new Collection<T>(enumerable.ToList());
    }

    public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> enumerable)
    {
        return new ReadOnlyCollection<T>(enumerable.ToList());
    }
}
