/*
 * Loads ship artwork as image brushes in three groups (icon, header and slide), each with one
 * brush per ship class. The groups are created by the property initializers when a ResourcesShips
 * is constructed, so all thirty images are read at that point rather than on first use. Each
 * group's constructor fills its own public properties by reflection, building the file path from
 * the property name, so every property name must match an image file under Resources\Images\Ships.
 */
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal sealed class ResourcesShips
    {
        public ShipIconCollection Icon { get; } = new ShipIconCollection();
        public ShipHeaderCollection Header { get; } = new ShipHeaderCollection();
        public ShipSlideCollection Slide { get; } = new ShipSlideCollection();
        internal sealed class ShipIconCollection
        {
            /// <summary>
            /// GetType().GetProperties() returns the public properties, including any added later,
            /// and each gets the image at Resources\Images\Ships\&lt;name&gt;_Icon.png, e.g.
            /// SuperDreadnought_Icon.png for SuperDreadnought. Loop order does not matter, since
            /// each property is set on its own.
            /// </summary>
            internal ShipIconCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Ships\" + p.Name + "_Icon.png"));
                }
            }
            public ImageBrush Scout { get; set; }
            public ImageBrush Missile { get; set; }
            public ImageBrush Probe { get; set; }
            public ImageBrush Destroyer { get; set; }
            public ImageBrush Cruiser { get; set; }
            public ImageBrush BattleCruiser { get; set; }
            public ImageBrush Battleship { get; set; }
            public ImageBrush Transport { get; set; }
            public ImageBrush Dreadnought { get; set; }
            public ImageBrush SuperDreadnought { get; set; }
        }
        internal sealed class ShipHeaderCollection
        {
            /// <summary>
            /// Header brushes come from &lt;name&gt;_Header.png in the Ships folder; BattleCruiser
            /// loads BattleCruiser_Header.png.
            /// </summary>
            internal ShipHeaderCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Ships\" + p.Name + "_Header.png"));
                }
            }
            public ImageBrush Scout { get; set; }
            public ImageBrush Missile { get; set; }
            public ImageBrush Probe { get; set; }
            public ImageBrush Destroyer { get; set; }
            public ImageBrush Cruiser { get; set; }
            public ImageBrush BattleCruiser { get; set; }
            public ImageBrush Battleship { get; set; }
            public ImageBrush Transport { get; set; }
            public ImageBrush Dreadnought { get; set; }
            public ImageBrush SuperDreadnought { get; set; }
        }
        internal sealed class ShipSlideCollection
        {
            /// <summary>
            /// Slide brushes come from &lt;name&gt;_Slide.png in the Ships folder, e.g.
            /// Probe_Slide.png for Probe.
            /// </summary>
            internal ShipSlideCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Ships\" + p.Name + "_Slide.png"));
                }
            }
            public ImageBrush Scout { get; set; }
            public ImageBrush Missile { get; set; }
            public ImageBrush Probe { get; set; }
            public ImageBrush Destroyer { get; set; }
            public ImageBrush Cruiser { get; set; }
            public ImageBrush BattleCruiser { get; set; }
            public ImageBrush Battleship { get; set; }
            public ImageBrush Transport { get; set; }
            public ImageBrush Dreadnought { get; set; }
            public ImageBrush SuperDreadnought { get; set; }
        }
    }
}
