/*
 * Holds the header image brush for each star colour, loaded by reflection from files named after
 * each public property with "_Header.png" in the stars image folder.
 */
using System;
using System.Windows;
using System.Windows.Media;

using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Classes
{
    internal sealed class StarHeaderCollection
    {
        public StarHeaderCollection ()
        {
            // ReSharper disable AssignNullToNotNullAttribute
            foreach (var prop in GetType ().GetProperties ())
            {
                // For example, Yellow loads Resources\Images\Stars\Yellow_Header.png.
                prop.SetValue (this, Resources.ImagesClass.LoadImage (String.Format ("Resources\\Images\\Stars\\{0}_Header.png", prop.Name)), null);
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
