/*
 * Loads three background bitmaps once and turns them into brushes that WPF bindings read through
 * UIBackground, GalaxyMapBackground and ProvinceMapBackground. Update rebuilds those brushes from
 * the stored bitmaps and current preferences, so it can be called again when preferences change.
 * Each setter raises PropertyChanged so bound views refresh. The slide background is loaded
 * separately in the constructor and Update leaves it alone.
 */
using System.ComponentModel;
using System.Windows.Media;
using PriroLin.Common;
using static PriroLin.Common.Client.WPFClient.Settings;
using static PriroLin.Client.Classes.Resources;
using PriroLin.Client.Classes.Converters;

namespace PriroLin.Client.Classes
{
    internal sealed class ResourcesClient : INotifyPropertyChanged
    {
        /// <summary>
        /// Decoded bitmaps are kept for the object's lifetime so Update can rebuild brushes without
        /// reading the files again.
        /// </summary>
        private readonly System.Windows.Media.Imaging.BitmapImage _uiBackgroundSource;
        private readonly System.Windows.Media.Imaging.BitmapImage _galaxyMapBackgroundSource;
        private readonly System.Windows.Media.Imaging.BitmapImage _provinceMapBackgroundSource;

        private System.Windows.Media.Brush _uiBackground;
        private System.Windows.Media.Brush _galaxyMapBackground;
        private System.Windows.Media.Brush _provinceMapBackground;

        internal ResourcesClient()
        {
            _uiBackgroundSource = ImagesClass.LoadBitmapImage(@"Resources\Images\UI\UIBackground.png");
            _galaxyMapBackgroundSource = ImagesClass.LoadBitmapImage(@"Resources\Images\UI\GalaxyMapBackground.png");
            _provinceMapBackgroundSource = ImagesClass.LoadBitmapImage(@"Resources\Images\UI\ProvinceMapBackground.png");

            // A map image that fails to load (null) falls back to the UI background bitmap; the UI
            // bitmap itself has no fallback and may stay null.
            if (_galaxyMapBackgroundSource == null) _galaxyMapBackgroundSource = _uiBackgroundSource;
            if (_provinceMapBackgroundSource == null) _provinceMapBackgroundSource = _uiBackgroundSource;

            // Must run after the three sources are assigned, because it reads them.
            Update();

            GalaxySlideBackground = ImagesClass.LoadImage(@"Resources\Images\UI\GalaxySlideBackground.jpg");
            if (GalaxySlideBackground != null)
            {
                GalaxySlideBackground.AlignmentX = AlignmentX.Center;
                GalaxySlideBackground.AlignmentY = AlignmentY.Center;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        public Brush UIBackground
        {
            get { return _uiBackground; }
            private set
            {
                _uiBackground = value;
                OnPropertyChanged(nameof(UIBackground));
            }
        }
        public Brush GalaxyMapBackground
        {
            get { return _galaxyMapBackground; }
            private set
            {
                _galaxyMapBackground = value;
                OnPropertyChanged(nameof(GalaxyMapBackground));
            }
        }
        public Brush ProvinceMapBackground
        {
            get { return _provinceMapBackground; }
            private set
            {
                _provinceMapBackground = value;
                OnPropertyChanged(nameof(ProvinceMapBackground));
            }
        }
        /// <summary>
        /// Plain auto-property: assigning it raises no PropertyChanged.
        /// </summary>
        public ImageBrush GalaxySlideBackground { get; set; }

        public void Update()
        {
            // Solid colours are assigned first so each property still holds a brush when the
            // matching image brush comes back null; as a result a property can notify twice in one
            // Update call.
            UIBackground = SEColors.UIBackground.ToBrushColor();
            GalaxyMapBackground = SEColors.Black.ToBrushColor();
            ProvinceMapBackground = SEColors.Black.ToBrushColor();

            ImageBrush uiBackground = Preferences.StretchClientBackgrounds ? ImagesClass.LoadImage(_uiBackgroundSource, ImageMode.KeepAspectRatio) : ImagesClass.LoadImage(_uiBackgroundSource, ImageMode.Stretch);
            ImageBrush galaxyMapBackground = Preferences.StretchGalaxyMapBackground ? ImagesClass.LoadImage(_galaxyMapBackgroundSource, ImageMode.KeepAspectRatio) : ImagesClass.LoadImage(_galaxyMapBackgroundSource, ImageMode.Stretch);
            ImageBrush provMapBackground = Preferences.StretchProvMapBackground ? ImagesClass.LoadImage(_provinceMapBackgroundSource, ImageMode.KeepAspectRatio) : ImagesClass.LoadImage(_provinceMapBackgroundSource, ImageMode.Stretch);

            // Image brushes replace the solid colours only when loading produced a brush.
            if (uiBackground != null)
            {
                UIBackground = uiBackground;
            }
            if (galaxyMapBackground != null)
            {
                GalaxyMapBackground = galaxyMapBackground;
            }
            if (provMapBackground != null)
            {
                ProvinceMapBackground = provMapBackground;
            }

            // Only the UI background gets the opacity preference, applied to whichever brush ended
            // up assigned, image or solid colour.
            UIBackground.Opacity = Preferences.BackgroundOpacity;
        }
    }
}
