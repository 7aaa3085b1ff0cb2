/*
 * Holds the client's shared images, sounds and colour palette as static instances that the rest of
 * the client reads. A reload refreshes the client image set in place and rebuilds the star, ship
 * and planet sets. Sounds are reloaded only by replacing the whole sound set. The LoadImage
 * overloads wrap a bitmap in a brush whose stretch and tiling follow an ImageMode, and they return
 * null when the file or bitmap is missing. The sound set starts and stops three looping background
 * sounds from client state, sound settings and ship velocity, passing each sound's path to
 * AudioManager. The palette raises change notifications, so bound controls pick up a replaced
 * brush.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Client.WPFClient;
using WPFClient = PriroLin.Common.Client.WPFClient;

namespace PriroLin.Client.Classes;

internal static class Resources
{
    /// <summary>
    /// These three instances are shared across the client. Their setters allow a whole set to be
    /// swapped, as ReloadResources does for Sounds.
    /// </summary>
    public static ImagesClass Images { get; set; } = new();
    public static SoundsClass Sounds { get; set; } = new();
    public static UIClass UI { get; set; } = new();

    /// <summary>
    /// Called with no arguments, it refreshes images and keeps the current sound set.
    /// </summary>
    public static void ReloadResources(bool reloadImages = true, bool reloadSounds = false)
    {
        if (reloadImages)
        {
            // Images is refreshed on the same instance, so references to Images stay valid.
            // References held to its old Stars, Ships or Planets sets keep pointing at the old
            // sets.
            Images.ReloadImages();
        }

        if (reloadSounds)
        {
            // A new sound set runs its constructor again, which resets the global volume. Any code
            // still holding the old SoundsClass keeps using that instance.
            Sounds = new SoundsClass();
        }
    }

    internal sealed class ImagesClass
    {
        /// <summary>
        /// Client has no setter and is refreshed in place by ReloadImages, unlike the other three
        /// sets, which are rebuilt.
        /// </summary>
        public ResourcesClient Client { get; }
        public ResourcesStars Stars { get; private set; }
        public ResourcesShips Ships { get; private set; }
        public ResourcesPlanets Planets { get; private set; }
        internal ImagesClass()
        {
            Client = new ResourcesClient();
            Stars = new ResourcesStars();
            Ships = new ResourcesShips();
            Planets = new ResourcesPlanets();
        }

        public static ImageBrush? LoadImage(string imagePath)
        {
            // Normal mode draws the image at its natural size with no stretching.
            return LoadImage(imagePath, ImageMode.Normal);
        }

        public static ImageBrush? LoadImage(string imagePath, ImageMode imageMode)
        {
            // A missing file yields null rather than an exception. A relative path is checked
            // against the current working directory.
            if (!File.Exists(imagePath))
            {
                return null;
            }

            ImageBrush imageBrush = new();
            var bitmapImage = LoadBitmapImage(imagePath);
            imageBrush.ImageSource = bitmapImage;
            switch (imageMode)
            {
                case ImageMode.Normal:
                    imageBrush.Stretch = Stretch.None;
                    break;
                case ImageMode.Tile:
                    imageBrush.TileMode = TileMode.Tile;
                    imageBrush.Stretch = Stretch.None;
                    imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                    // The viewport is set in absolute units to the bitmap's pixel size, so each
                    // tile is one copy of the image at native size. A 64 by 32 pixel image repeats
                    // every 64 units across and 32 units down.
                    imageBrush.Viewport = new Rect(0, 0, bitmapImage?.PixelWidth ?? 0, bitmapImage?.PixelHeight ?? 0);
                    break;
                // Stretch and any mode without its own case leave the brush's default stretch,
                // which fills the target area. This overload has no KeepAspectRatio case, so that
                // mode also falls through here.
                case ImageMode.Stretch:
                default:
                    break;
            }
            return imageBrush;
        }

        /// <summary>
        /// This overload takes an already loaded bitmap and adds the KeepAspectRatio case. Because
        /// the bitmap is already in hand, the tile viewport reads its size directly.
        /// </summary>
        public static ImageBrush? LoadImage(BitmapImage bitmapImage, ImageMode imageMode)
        {
            if (bitmapImage is null)
            {
                return null;
            }

            ImageBrush imageBrush = new()
            {
                ImageSource = bitmapImage
            };
            switch (imageMode)
            {
                case ImageMode.Normal:
                    imageBrush.Stretch = Stretch.None;
                    break;
                case ImageMode.Tile:
                    imageBrush.TileMode = TileMode.Tile;
                    imageBrush.Stretch = Stretch.None;
                    imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                    imageBrush.Viewport = new Rect(0, 0, bitmapImage.PixelWidth, bitmapImage.PixelHeight);
                    break;
                case ImageMode.KeepAspectRatio:
                    imageBrush.Stretch = Stretch.Uniform;
                    break;
                case ImageMode.Stretch:
                default:
                    break;
            }
            return imageBrush;
        }

        public static BitmapImage? LoadBitmapImage(string imagePath)
        {
            if (!File.Exists(imagePath))
            {
                return null;
            }

            // The path is wrapped in a relative URI for the bitmap.
            return new BitmapImage(new(imagePath, UriKind.Relative));
        }

        public void ReloadImages()
        {
            // Order matters only in that Client is updated in place, while the other three sets
            // get new instances that replace the old references.
            Client.Update();
            Stars = new ResourcesStars();
            Ships = new ResourcesShips();
            Planets = new ResourcesPlanets();
        }
    }
    internal sealed class SoundsClass
    {
        /// <summary>
        /// Each sound is identified only by its path, which is passed unchanged to AudioManager for
        /// playing and stopping.
        /// </summary>
        public SoundFile Welcome { get; } = new(@"Resources\Sounds\Welcome");
        public SoundFile FireLaser { get; } = new(@"Resources\Sounds\FireLaser");
        public SoundFile FireTorpedo { get; } = new(@"Resources\Sounds\FireTorpedo");
        public SoundFile FireMissile { get; } = new(@"Resources\Sounds\FireMissile");
        public SoundFile FuelDump { get; } = new(@"Resources\Sounds\FuelDump");
        public SoundFile HitByMissile { get; } = new(@"Resources\Sounds\HitByMissile");
        public SoundFile HitByTorpedoOrLaser { get; } = new(@"Resources\Sounds\HitByTorpedoOrLaser");
        public SoundFile CriticalDamage { get; } = new(@"Resources\Sounds\CriticalDamage");
        public SoundFile LoadTorpedo { get; } = new(@"Resources\Sounds\LoadTorpedo");
        public SoundFile LockLaser { get; } = new(@"Resources\Sounds\LockLaser");
        public SoundFile MenuButton { get; } = new(@"Resources\Sounds\MenuButton");
        public SoundFile ProbeLaunch { get; } = new(@"Resources\Sounds\ProbeLaunch");
        public SoundFile SlideOpen { get; } = new(@"Resources\Sounds\SlideOpen");
        public SoundFile SlideClose { get; } = new(@"Resources\Sounds\SlideClose");
        public SoundFile JumpFailed { get; } = new(@"Resources\Sounds\JumpFailed");
        public SoundFile JumpSuccess { get; } = new(@"Resources\Sounds\JumpSuccess");
        public SoundFile PrivateMessage { get; } = new(@"Resources\Sounds\PrivateMessage");
        public SoundFile Victory { get; } = new(@"Resources\Sounds\Victory");
        public SoundFile ShipAccelerating { get; } = new(@"Resources\Sounds\ShipAccelerating");
        public SoundFile ShipDecelerating { get; } = new(@"Resources\Sounds\ShipDecelerating");

        /// <summary>
        /// These three are the only sounds that UpdateLoopingSounds starts and stops; the others
        /// play only when called directly.
        /// </summary>
        public SoundFile OverallBackground { get; } = new(@"Resources\Sounds\OverallBackground");
        public SoundFile ShipIdleBackground { get; } = new(@"Resources\Sounds\ShipIdleBackground");
        public SoundFile ShipMovingBackground { get; } = new(@"Resources\Sounds\ShipMovingBackground");

        public SoundFile Overheating { get; } = new(@"Resources\Sounds\Overheating");


        public SoundsClass()
        {
            // Global volume is set to the maximum each time a sound set is built, including on
            // reload.
            AudioManager.SetGlobalVolume(uint.MaxValue);
        }

        /// <summary>
        /// Brings the three looping background sounds in line with the client's current state.
        /// Below the LogIn state, or with all sounds disabled, every loop is stopped. Otherwise
        /// each loop is played or stopped according to its own setting.
        /// </summary>
        public void UpdateLoopingSounds(IPriroLinClient client)
        {
            // This relies on the enum order of ClientState: LogIn and every state declared after
            // it count as logged in.
            if (client.ClientData.State >= ClientState.LogIn)
            {
                if (WPFClient.Settings.SoundPreferences.DisableAllSounds)
                {
                    // The method returns early here, so no loop is started while sounds are
                    // disabled.
                    StopLoopingSounds();
                    return;
                }
                // Background sound
                if (WPFClient.Settings.SoundPreferences.PlayBackgroundMusic)
                {
                    OverallBackground.PlayLoop();
                }
                else
                {
                    OverallBackground.Stop();
                }
                // Movement sound. The global radio room has no galaxy loaded and so no ship, which
                // counts as standing still.
                var velocity = client.ClientData.SelectedGalaxyId == 0 ? 0f : client.ClientData.GalaxyData.PlayerStatusSelf.Velocity;
                // At zero velocity only the idle loop is changed: it plays when the idle sound is
                // enabled and is stopped otherwise.
                if (WPFClient.Settings.SoundPreferences.PlayShipIdleSound && SEMath.Equals(velocity, 0f))
                {
                    ShipIdleBackground.PlayLoop();
                }
                else if (SEMath.Equals(velocity, 0f))
                {
                    ShipIdleBackground.Stop();
                }
                // At nonzero velocity only the moving loop is changed, in the same way, using the
                // moving-sound setting.
                if (WPFClient.Settings.SoundPreferences.PlayShipMovingSound && !SEMath.Equals(velocity, 0f))
                {
                    ShipMovingBackground.PlayLoop();
                }
                else if (!SEMath.Equals(velocity, 0f))
                {
                    ShipMovingBackground.Stop();
                }
            }
            else
            {
                StopLoopingSounds();
            }
        }

        /// <summary>
        /// Stops all three loops regardless of any sound setting.
        /// </summary>
        void StopLoopingSounds()
        {
            OverallBackground.Stop();
            ShipIdleBackground.Stop();
            ShipMovingBackground.Stop();
        }

        /// <summary>
        /// The path comes from the primary constructor and can be changed later; every later call
        /// uses the current value.
        /// </summary>
        internal class SoundFile(string soundPath)
        {
            public string Path { get; set; } = soundPath;
            public void Play()
            {
                // Play and PlayLoop check the disable setting at call time. Stop does not, so a
                // sound can always be stopped after sounds are turned off.
                if (!WPFClient.Settings.SoundPreferences.DisableAllSounds)
                {
                    AudioManager.PlaySound(Path, false);
                }
            }

            public void PlayLoop()
            {
                if (!WPFClient.Settings.SoundPreferences.DisableAllSounds)
                {
                    AudioManager.PlaySound(Path, true);
                }
            }

            public void Stop()
            {
                AudioManager.StopSound(Path);
            }
        }
    }

    internal sealed class UIClass : INotifyPropertyChanged
    {
        /// <summary>
        /// These brushes are the default palette. The SEColors entries are turned into brushes
        /// through ToBrushColor.
        /// </summary>
        SolidColorBrush _textBaseColor = Brushes.Yellow;
        SolidColorBrush _textBaseColorDisabled = Brushes.Gray;
        SolidColorBrush _textInfoColor = SEColors.AntiqueWhite.ToBrushColor();
        SolidColorBrush _textSelfColor = SEColors.LightBlue.ToBrushColor();
        SolidColorBrush _textWarningColor = SEColors.Yellow.ToBrushColor();
        SolidColorBrush _textCriticalColor = SEColors.Red.ToBrushColor();
        SolidColorBrush _textFeedbackColor = SEColors.Green.ToBrushColor();
        SolidColorBrush _textSelectionColor = SEColors.Blue.ToBrushColor();

        /// <summary>
        /// FromArgb takes alpha first. An alpha of 0xFF is fully opaque, while 0x55 is about a
        /// third opaque (85 of 255), so buttons and text boxes let the background show through.
        /// </summary>
        SolidColorBrush _hyperlinkColor = new(Color.FromArgb(0xFF, 0xFF, 0xFF, 0x99));
        SolidColorBrush _hyperlinkColorHover = new(Color.FromArgb(0xFF, 0xFF, 0xFF, 0x77));

        SolidColorBrush _menuBackgroundColor = new(Color.FromArgb(0xDD, 0x00, 0x00, 0x48));
        SolidColorBrush _menuBackgroundColorFocused = new(Color.FromArgb(0xDD, 0x00, 0x00, 0xC0));
        SolidColorBrush _menuBorderColor = new(Color.FromArgb(0xFF, 0x00, 0x00, 0xC0));

        SolidColorBrush _buttonBackgroundColor = new(Color.FromArgb(0x55, 0x00, 0x00, 0x64));
        SolidColorBrush _buttonBackgroundColorDisabled = new(Color.FromArgb(0x33, 0xCC, 0xCC, 0xCC));
        SolidColorBrush _buttonBackgroundColorFocused = new(Color.FromArgb(0x99, 0x00, 0x00, 0xC0));
        SolidColorBrush _buttonBorderColorDisabled = new(Color.FromArgb(0x77, 0xFF, 0xFF, 0x00));

        SolidColorBrush _textBoxBackgroundColor = new(Color.FromArgb(0x55, 0x00, 0x00, 0x96));
        SolidColorBrush _textBoxBorderColorFocused = Brushes.White;

        internal UIClass()
        {
            // At construction no handler can yet be attached, so this call raises nothing.
            // CallerMemberName would also fill in the constructor's name rather than a property
            // name.
            OnPropertyChanged();
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Each setter stores the brush and raises PropertyChanged with its own property name. It
        /// does so even when the same brush is assigned again, since no equality check is made.
        /// </summary>
        public SolidColorBrush TextBaseColor
        {
            get
            {
                return _textBaseColor;
            }
            set
            {
                _textBaseColor = value;
                OnPropertyChanged(nameof(TextBaseColor));
            }
        }
        public SolidColorBrush TextBaseColorDisabled
        {
            get
            {
                return _textBaseColorDisabled;
            }
            set
            {
                _textBaseColorDisabled = value;
                OnPropertyChanged(nameof(TextBaseColorDisabled));
            }
        }
        public SolidColorBrush TextInfoColor
        {
            get
            {
                return _textInfoColor;
            }
            set
            {
                _textInfoColor = value;
                OnPropertyChanged(nameof(TextInfoColor));
            }
        }
        public SolidColorBrush TextSelfColor
        {
            get
            {
                return _textSelfColor;
            }
            set
            {
                _textSelfColor = value;
                OnPropertyChanged(nameof(TextSelfColor));
            }
        }
        public SolidColorBrush TextWarningColor
        {
            get
            {
                return _textWarningColor;
            }
            set
            {
                _textWarningColor = value;
                OnPropertyChanged(nameof(TextWarningColor));
            }
        }
        public SolidColorBrush TextCriticalColor
        {
            get
            {
                return _textCriticalColor;
            }
            set
            {
                _textCriticalColor = value;
                OnPropertyChanged(nameof(TextCriticalColor));
            }
        }
        public SolidColorBrush TextFeedbackColor
        {
            get
            {
                return _textFeedbackColor;
            }
            set
            {
                _textFeedbackColor = value;
                OnPropertyChanged(nameof(TextFeedbackColor));
            }
        }
        public SolidColorBrush TextSelectionColor
        {
            get
            {
                return _textSelectionColor;
            }
            set
            {
                _textSelectionColor = value;
                OnPropertyChanged(nameof(TextSelectionColor));
            }
        }
        public SolidColorBrush HyperlinkColor
        {
            get
            {
                return _hyperlinkColor;
            }
            set
            {
                _hyperlinkColor = value;
                OnPropertyChanged(nameof(HyperlinkColor));
            }
        }
        public SolidColorBrush HyperlinkColorHover
        {
            get
            {
                return _hyperlinkColorHover;
            }
            set
            {
                _hyperlinkColorHover = value;
                OnPropertyChanged(nameof(HyperlinkColorHover));
            }
        }
        public SolidColorBrush MenuBackgroundColor
        {
            get
            {
                return _menuBackgroundColor;
            }
            set
            {
                _menuBackgroundColor = value;
                OnPropertyChanged(nameof(MenuBackgroundColor));
            }
        }
        public SolidColorBrush MenuBackgroundColorFocused
        {
            get
            {
                return _menuBackgroundColorFocused;
            }
            set
            {
                _menuBackgroundColorFocused = value;
                OnPropertyChanged(nameof(MenuBackgroundColorFocused));
            }
        }
        public SolidColorBrush MenuBorderColor
        {
            get
            {
                return _menuBorderColor;
            }
            set
            {
                _menuBorderColor = value;
                OnPropertyChanged(nameof(MenuBorderColor));
            }
        }
        public SolidColorBrush ButtonBackgroundColor
        {
            get
            {
                return _buttonBackgroundColor;
            }
            set
            {
                _buttonBackgroundColor = value;
                OnPropertyChanged(nameof(ButtonBackgroundColor));
            }
        }
        public SolidColorBrush ButtonBackgroundColorDisabled
        {
            get
            {
                return _buttonBackgroundColorDisabled;
            }
            set
            {
                _buttonBackgroundColorDisabled = value;
                OnPropertyChanged(nameof(ButtonBackgroundColorDisabled));
            }
        }
        public SolidColorBrush ButtonBackgroundColorFocused
        {
            get
            {
                return _buttonBackgroundColorFocused;
            }
            set
            {
                _buttonBackgroundColorFocused = value;
                OnPropertyChanged(nameof(ButtonBackgroundColorFocused));
            }
        }
        public SolidColorBrush ButtonBorderColorDisabled
        {
            get
            {
                return _buttonBorderColorDisabled;
            }
            set
            {
                _buttonBorderColorDisabled = value;
                OnPropertyChanged(nameof(ButtonBorderColorDisabled));
            }
        }
        public SolidColorBrush TextBoxBackgroundColor
        {
            get
            {
                return _textBoxBackgroundColor;
            }
            set
            {
                _textBoxBackgroundColor = value;
                OnPropertyChanged(nameof(TextBoxBackgroundColor));
            }
        }
        public SolidColorBrush TextBoxBorderColorFocused
        {
            get
            {
                return _textBoxBorderColorFocused;
            }
            set
            {
                _textBoxBorderColorFocused = value;
                OnPropertyChanged(nameof(TextBoxBorderColorFocused));
            }
        }
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            // The null-conditional call makes this a no-op when nothing is subscribed. The
            // argument is the name of the property that changed.
            PropertyChanged?.Invoke(this, new(propertyName));
        }
    }

    /// <summary>
    /// Stored as a byte, with Normal as the default value 0. Both LoadImage overloads handle
    /// Stretch and any unlisted mode in their default branch.
    /// </summary>
    internal enum ImageMode : byte
    {
        Normal,
        Tile,
        Stretch,
        /// <summary>
        /// Scales the image to fit without distorting it.
        /// </summary>
        KeepAspectRatio
    }
}
