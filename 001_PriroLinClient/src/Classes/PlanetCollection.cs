/*
 * Each of the three classes holds one ImageBrush per planet type and fills them all by reflection
 * when constructed. The constructor walks the class's public properties and loads an image named
 * after each property, with an _Icon, _Header or _Slide suffix, from the planets image folder. A
 * property name therefore doubles as a file name, so adding or renaming a property needs a
 * matching image file.
 */
using System;
using System.Windows.Media;
using PriroLin.Client.Resources;

namespace PriroLin.Client.Classes
{
    sealed class PlanetIconCollection
    {
        public PlanetIconCollection()
        {
            // The path is relative, so it is resolved against the process's current directory.
            // Example: property Artic becomes Resources\Images\Planets\Artic_Icon.png. Every
            // public property is assigned here, so any new public property must be able to hold an
            // ImageBrush, or SetValue throws.
            foreach (var prop in this.GetType().GetProperties())
                prop.SetValue(this, ImagesClass.LoadImage(String.Format(@"Resources\Images\Planets\{0}_Icon.png", prop.Name)), null);
        }

        public ImageBrush Artic { get; set; }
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

    sealed class PlanetHeaderCollection
    {
        public PlanetHeaderCollection()
        {
            // This is the same pattern as the icon set, with the _Header suffix, so Water loads
            // Water_Header.png.
            foreach (var prop in this.GetType().GetProperties())
                prop.SetValue(this, ImagesClass.LoadImage(String.Format(@"Resources\Images\Planets\{0}_Header.png", prop.Name)), null);
        }

        public ImageBrush Artic { get; set; }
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

    sealed class PlanetSlideCollection
    {
        public PlanetSlideCollection()
        {
            // This is the same pattern with the _Slide suffix; for example, TempWet loads
            // TempWet_Slide.png.
            foreach (var prop in this.GetType().GetProperties())
                prop.SetValue(this, ImagesClass.LoadImage(String.Format(@"Resources\Images\Planets\{0}_Slide.png", prop.Name)), null);
        }

        public ImageBrush Artic { get; set; }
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
