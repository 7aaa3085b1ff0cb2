/*
 * Holds one header image brush per ship type, filled by reflection: the constructor walks each
 * public property and loads the image named after it with "_Header.png" under the ships image
 * folder.
 */
using System;
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal sealed class ShipHeaderCollection
    {
        internal ShipHeaderCollection()
        {
            // Adding a property is enough to load its image as long as the file name matches, e.g.
            // Cruiser loads Resources\Images\Ships\Cruiser_Header.png.
            foreach (var prop in GetType().GetProperties())
            {
                prop.SetValue(this, Resources.ImagesClass.LoadImage(String.Format("Resources\\Images\\Ships\\{0}_Header.png", prop.Name)), null);
            }
        }

        #region Properties

        // ReSharper disable UnusedAutoPropertyAccessor.Global
        public ImageBrush Scout { get; set; }
        public ImageBrush Missile { get; set; }
        public ImageBrush Probe { get; set; }
        public ImageBrush Destroyer { get; set; }
        public ImageBrush Cruiser { get; set; }
        public ImageBrush BattleCruiser { get; set; }
        public ImageBrush Battleship { get; set; }
        public ImageBrush Transport { get; set; }
        public ImageBrush Dreadnaught { get; set; }
        public ImageBrush SuperDreadnaught { get; set; }
        // ReSharper restore UnusedAutoPropertyAccessor.Global
        #endregion
    }
}
