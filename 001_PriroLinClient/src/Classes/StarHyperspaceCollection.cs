/*
 * Holds the hyperspace image brushes, loaded by reflection; each public property's name is
 * appended to "Hyperspace_" to form the file name.
 */
using System;
using System.Windows;
using System.Windows.Media;

using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Classes
{
    internal sealed class StarHyperspaceCollection
    {
        public StarHyperspaceCollection ()
        {
            // ReSharper disable AssignNullToNotNullAttribute
            foreach (var prop in GetType ().GetProperties ())
            {
                // Normal loads Resources\Images\Stars\Hyperspace_Normal.png and Small loads
                // Hyperspace_Small.png.
                prop.SetValue (this, Resources.ImagesClass.LoadImage (String.Format ("Resources\\Images\\Stars\\Hyperspace_{0}.png", prop.Name)), null);
            }
        }

        #region Properties
        public ImageBrush Normal
        {
            get;
            set;
        }

        public ImageBrush Small
        {
            get;
            set;
        }
        #endregion
    }
}
