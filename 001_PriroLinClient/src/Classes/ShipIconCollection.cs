/*
 * Loads one image brush per ship type by reflecting over its own public properties and filling
 * each from an image file named after that property.
 */
using System.Reflection;
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
	sealed class ShipIconCollection
	{
		internal ShipIconCollection()
		{
			// The property name picks the file; for example, Scout loads
			// Resources\Images\Ships\Scout_Icon.png, so each new property needs a matching file.
			foreach(var p in GetType().GetProperties()) p.SetValue(this, Resources.ImagesClass.LoadImage(string.Format(@"Resources\Images\Ships\{0}_Icon.png", p.Name)), null);
		}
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
	}
}
