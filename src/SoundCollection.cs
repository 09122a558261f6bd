/// <summary>
/// Plays the game's sounds and music by name, as the sound settings allow. The engine stand-in has
/// no audio output, so the names played are only kept.
/// </summary>
public static class SoundCollection
{
    public static bool soundOn = true;
    public static bool musicOn = true;
    public static string lastSound;
    public static string music;

    public static void PlaySound(string name)
    {
        if (soundOn)
        {
            lastSound = name;
        }
    }

    public static void PlayMusic(string name)
    {
        music = musicOn ? name : null;
    }
}
