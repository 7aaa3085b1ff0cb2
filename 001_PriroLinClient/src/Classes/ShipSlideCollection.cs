/*
 * Holds one slide image brush per ship type, filled by reflection in the constructor from files
 * named after each property with "_Slide.png". The setters are private, so only this constructor
 * assigns them from outside code's point of view.
 */
using System;
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal sealed class ShipSlideCollection
    {
        internal ShipSlideCollection()
        {
            // Reflection can use the private setters; e.g. Scout loads
            // Resources\Images\Ships\Scout_Slide.png.
            foreach (var prop in GetType().GetProperties())
            {
                prop.SetValue(this, Resources.ImagesClass.LoadImage(String.Format("Resources\\Images\\Ships\\{0}_Slide.png", prop.Name)), null);
            }
        }

        #region Properties

        // ReSharper disable UnusedAutoPropertyAccessor.Global
        public ImageBrush Scout { get; private set; }
        public ImageBrush Missile { get; private set; }
        public ImageBrush Probe { get; private set; }
        public ImageBrush Destroyer { get; private set; }
        public ImageBrush Cruiser { get; private set; }
        public ImageBrush BattleCruiser { get; private set; }
        public ImageBrush Battleship { get; private set; }
        public ImageBrush Transport { get; private set; }
        public ImageBrush Dreadnaught { get; private set; }
        public ImageBrush SuperDreadnaught { get; private set; }
        // ReSharper restore UnusedAutoPropertyAccessor.Global
        #endregion
    }
}
