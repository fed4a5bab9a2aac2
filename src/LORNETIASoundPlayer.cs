using MisaFen;
using UnityEngine;

/// <summary>
/// Plays the front end's sounds. Nothing is heard here: the last clip played is kept.
/// </summary>
public class LORNETIASoundPlayer : LORNETIASingleton<LORNETIASoundPlayer>
{
    public AudioClip LastPlayed { get; private set; }

    public void PlayOneShot(AudioClip clip)
    {
        LastPlayed = clip;
    }

    public void PlayErrorSound()
    {
        PlayOneShot(Resources.Load<AudioClip>("Audio/UI_Error"));
    }
}
