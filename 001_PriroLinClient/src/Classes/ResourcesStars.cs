/*
 * Loads star artwork as image brushes in four groups: hyperspace backdrops, plus icon, header and
 * slide pictures for each star colour. All four groups are built by property initializers when a
 * ResourcesStars is created, and each fills its public properties by reflection from files named
 * after those properties.
 */
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal sealed class ResourcesStars
    {
        public StarHyperspaceCollection Hyperspace { get; } = new StarHyperspaceCollection();
        public StarIconCollection Icon { get; } = new StarIconCollection();
        public StarHeaderCollection Header { get; } = new StarHeaderCollection();
        public StarSlideCollection Slide { get; } = new StarSlideCollection();
        internal sealed class StarHyperspaceCollection
        {
            /// <summary>
            /// Unlike the other groups, the property name sits after a Hyperspace_ prefix instead
            /// of before a suffix: SmallGreen loads
            /// Resources\Images\Stars\Hyperspace_SmallGreen.png.
            /// </summary>
            public StarHyperspaceCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Stars\Hyperspace_" + p.Name + ".png")); 
                }
            }
            public ImageBrush Normal { get; set; }
            public ImageBrush SmallYellow { get; set; }
            public ImageBrush SmallGreen { get; set; }
        }
        internal sealed class StarIconCollection
        {
            /// <summary>
            /// Each colour loads &lt;name&gt;_Icon.png from the Stars folder, so Red reads
            /// Red_Icon.png; a colour added here must also be added to the header and slide groups
            /// to get those pictures.
            /// </summary>
            public StarIconCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Stars\" + p.Name + "_Icon.png"));
                }
            }
            public ImageBrush Yellow { get; set; } 
            public ImageBrush Red { get; set; } 
            public ImageBrush Blue { get; set; } 
        }
        internal sealed class StarHeaderCollection
        {
            /// <summary>
            /// Header pictures use the _Header.png suffix, e.g. Blue_Header.png.
            /// </summary>
            public StarHeaderCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Stars\" + p.Name + "_Header.png"));
                }
            }
            public ImageBrush Yellow { get; set; }
            public ImageBrush Red { get; set; }
            public ImageBrush Blue { get; set; }
        }
        internal sealed class StarSlideCollection
        {
            /// <summary>
            /// Slide pictures use the _Slide.png suffix, e.g. Yellow_Slide.png.
            /// </summary>
            public StarSlideCollection() {
                foreach (var p in GetType().GetProperties()) {
                    p.SetValue(this, Resources.ImagesClass.LoadImage(@"Resources\Images\Stars\" + p.Name + "_Slide.png"));
                }
            }
            public ImageBrush Yellow { get; set; }
            public ImageBrush Red { get; set; }
            public ImageBrush Blue { get; set; }
        }
    }
}
