using UnityEngine;

/// <summary>
/// The in-game menu: applies the saved sound and music settings.
/// </summary>
public class SoundSettings : MonoBehaviour
{
    public void Awake()
    {
        SoundCollection.soundOn = PlayerPrefs.GetInt("sound", 1) == 1;
        SoundCollection.musicOn = PlayerPrefs.GetInt("music", 1) == 1;
        GameEvents.OnSoundSettingsChanged();
    }
}
