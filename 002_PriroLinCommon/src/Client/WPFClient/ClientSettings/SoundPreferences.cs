/*
 * Holds the user's sound switches as bindable properties: each setter stores the value and raises
 * a change notification through BindableUpdater, and each Display attribute places the property in
 * the all-sounds or ship-sounds group with localized text from Strings. Every switch starts on
 * except DisableAllSounds.
 */
using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.Client.WPFClient.ClientSettings;

public class SoundPreferences : BindableUpdater<SoundPreferences>
{
    /// <summary>
    /// Id starts at 1, the same default as UserDictionary.Id.
    /// </summary>
    public int Id { get; set; } = 1;
        
    /// <summary>
    /// Resource key for the group label, not the label text; Strings resolves it through the
    /// Display attribute.
    /// </summary>
    private const string GroupNameAllSounds = "SoundPreferences_GroupName_AllSounds";

    private bool _disableAllSounds;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameAllSounds, Description = "SoundPreferences_DisableAllSounds_Description")]
    public bool DisableAllSounds
    {
        get => _disableAllSounds;
        set
        {
            // Setters notify even when the value is unchanged, since no comparison is made before
            // NotifyPropertyChanged.
            _disableAllSounds = value; 
            // nameof keeps the notified name correct if the property is renamed.
            NotifyPropertyChanged(nameof(DisableAllSounds));
        }
    }
        
    private bool _playBackgroundMusic = true;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameAllSounds, Description = "SoundPreferences_PlayBackgroundMusic_Description")]
    public bool PlayBackgroundMusic
    {
        get => _playBackgroundMusic;
        set
        {
            // The field is written before notification so listeners reading the property see the
            // new value.
            _playBackgroundMusic = value; 
            NotifyPropertyChanged(nameof(PlayBackgroundMusic));
        }
    }

    /// <summary>
    /// The ship-sound switches below share this group key.
    /// </summary>
    private const string GroupNameShipSounds = "SoundPreferences_GroupName_ShipSounds";

    private bool _playShipIdleSound = true;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameShipSounds, Description = "SoundPreferences_PlayShipIdleSound_Description")]
    public bool PlayShipIdleSound
    {
        get => _playShipIdleSound;
        set
        {
            _playShipIdleSound = value; 
            NotifyPropertyChanged(nameof(PlayShipIdleSound));
        }
    }
        
    private bool _playShipMovingSound = true;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameShipSounds, Description = "SoundPreferences_PlayShipMovingSound_Description")]
    public bool PlayShipMovingSound
    {
        get => _playShipMovingSound;
        set
        {
            _playShipMovingSound = value; 
            NotifyPropertyChanged(nameof(PlayShipMovingSound));
        }
    }

    private bool _playShipAcceleratingSound = true;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameShipSounds, Description = "SoundPreferences_PlayShipAcceleratingSound_Description")]
    public bool PlayShipAcceleratingSound
    {
        get => _playShipAcceleratingSound;
        set
        {
            _playShipAcceleratingSound = value; 
            NotifyPropertyChanged(nameof(PlayShipAcceleratingSound));
        }
    }

    private bool _playShipDeceleratingSound = true;
    [Display(ResourceType = typeof(Strings), GroupName = GroupNameShipSounds, Description = "SoundPreferences_PlayShipDeceleratingSound_Description")]
    public bool PlayShipDeceleratingSound
    {
        get => _playShipDeceleratingSound;
        set
        {
            _playShipDeceleratingSound = value; 
            NotifyPropertyChanged(nameof(PlayShipDeceleratingSound));
        }
    }
}
