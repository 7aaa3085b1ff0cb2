/*
 * Uses reflection to overwrite the HighlightCacheSlot entry of WPF's private SystemColors color
 * cache with the application's blue. If that private field cannot be found, it returns without
 * changing anything.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using PriroLin.Common;
using PriroLin.Client.Classes.Converters;

namespace PriroLin.Client.Classes
{
    internal static class SelectionColorHack
    {
        private const int HighlightCacheSlot = 14;

        internal static void ApplySelectionColorHack()
        {
            FieldInfo info = typeof(SystemColors).GetField("_colorCache", BindingFlags.Static | BindingFlags.NonPublic);
            if (info == null)
            {
                return;
            }

            // GetValue returns the cache array itself, so the write below changes SystemColors'
            // own cache.
            Color[] colorCache = (Color[])info.GetValue(typeof(SystemColors));
            colorCache[HighlightCacheSlot] = SEColors.Blue.ToMediaColor();

        }
    }
}
