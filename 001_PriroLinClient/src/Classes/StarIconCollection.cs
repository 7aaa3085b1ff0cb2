/*
 * Holds an icon image brush for each star colour, loaded by reflection from files named after each
 * property with "_Icon.png".
 */
using System;
using System.Windows;
using System.Windows.Media;

using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Classes
{
    internal sealed class StarIconCollection
    {
        public StarIconCollection()
        {
            // ReSharper disable AssignNullToNotNullAttribute
            foreach (var prop in GetType().GetProperties())
            {
                // For example, Red loads Resources\Images\Stars\Red_Icon.png.
                prop.SetValue(this, Resources.ImagesClass.LoadImage(String.Format("Resources\\Images\\Stars\\{0}_Icon.png", prop.Name)), null);
            }
        }

        #region Properties
        public ImageBrush Yellow { get; set; }

        public ImageBrush Red { get; set; }

        public ImageBrush Blue { get; set; }
        #endregion
    }
}
