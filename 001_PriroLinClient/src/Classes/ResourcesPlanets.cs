/*
 * Loads the planet artwork into three groups of image brushes (icon, header and slide), each
 * holding one brush per planet type. Creating a ResourcesPlanets runs the three property
 * initializers, so all groups are built and their images read at that moment. Each group's
 * constructor walks its own public properties by reflection and fills every one from an image file
 * named after it. The property names therefore are the file names: adding, renaming or removing a
 * property changes which files are loaded, and no other list of planet types is kept here.
 */
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal sealed class ResourcesPlanets
    {
        public PlanetIconCollection Icon { get; } = new PlanetIconCollection();
        public PlanetHeaderCollection Header { get; } = new PlanetHeaderCollection();
        public PlanetSlideCollection Slide { get; } = new PlanetSlideCollection();
        internal sealed class PlanetIconCollection
        {
            /// <summary>
            /// For each public property the path is the Planets folder, the property name and the
            /// _Icon.png suffix; for TempWet that gives Resources\Images\Planets\TempWet_Icon.png.
            /// A property without a setter would make SetValue throw, so every public property must
            /// stay writable.
            /// </summary>
            public PlanetIconCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Planets\" + p.Name + "_Icon.png"));
                }
            }
            public ImageBrush Arctic { get; set; }
            public ImageBrush Barren { get; set; }
            public ImageBrush BlueGasGiant { get; set; }
            public ImageBrush Desert { get; set; }
            public ImageBrush Hostile { get; set; }
            public ImageBrush Hostile2 { get; set; }
            public ImageBrush Jungle { get; set; }
            public ImageBrush RedGasGiant { get; set; }
            public ImageBrush TempDry { get; set; }
            public ImageBrush TempWet { get; set; }
            public ImageBrush Water { get; set; }
        }
        internal sealed class PlanetHeaderCollection
        {
            /// <summary>
            /// Same reflection loop as the icon group but with the _Header.png suffix, so Hostile2
            /// loads Resources\Images\Planets\Hostile2_Header.png.
            /// </summary>
            public PlanetHeaderCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Planets\" + p.Name + "_Header.png"));
                }
            }
            public ImageBrush Arctic { get; set; }
            public ImageBrush Barren { get; set; }
            public ImageBrush BlueGasGiant { get; set; }
            public ImageBrush Desert { get; set; }
            public ImageBrush Hostile { get; set; }
            public ImageBrush Hostile2 { get; set; }
            public ImageBrush Jungle { get; set; }
            public ImageBrush RedGasGiant { get; set; }
            public ImageBrush TempDry { get; set; }
            public ImageBrush TempWet { get; set; }
            public ImageBrush Water { get; set; }
        }
        internal sealed class PlanetSlideCollection
        {
            /// <summary>
            /// Slide images use the _Slide.png suffix, so Water reads
            /// Resources\Images\Planets\Water_Slide.png.
            /// </summary>
            public PlanetSlideCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Planets\" + p.Name + "_Slide.png"));
                }
            }
            public ImageBrush Arctic { get; set; }
            public ImageBrush Barren { get; set; }
            public ImageBrush BlueGasGiant { get; set; }
            public ImageBrush Desert { get; set; }
            public ImageBrush Hostile { get; set; }
            public ImageBrush Hostile2 { get; set; }
            public ImageBrush Jungle { get; set; }
            public ImageBrush RedGasGiant { get; set; }
            public ImageBrush TempDry { get; set; }
            public ImageBrush TempWet { get; set; }
            public ImageBrush Water { get; set; }
        }
    }
}
