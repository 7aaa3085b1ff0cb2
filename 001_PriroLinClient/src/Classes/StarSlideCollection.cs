/*
 * Holds a slide image brush for each star colour, loaded by reflection from files named after each
 * public property with "_Slide.png".
 */
using System;
using System.Windows;
using System.Windows.Media;

using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Classes
{
    internal sealed class StarSlideCollection
    {
        public StarSlideCollection()
        {
            foreach (var prop in GetType().GetProperties())
            {
                // For example, Blue loads Resources\Images\Stars\Blue_Slide.png.
                prop.SetValue(this, Resources.ImagesClass.LoadImage(String.Format("Resources\\Images\\Stars\\{0}_Slide.png", prop.Name)), null);
            }
        }

        #region Properties

        public ImageBrush Yellow
        {
            get;
            set;
        }

        public ImageBrush Red
        {
            get;
            set;
        }

        public ImageBrush Blue
        {
            get;
            set;
        }
        #endregion
    }
}
