using MisaFen;
using UnityEngine;

/// <summary>
/// Plays the front end's sounds. Nothing is heard here.
/// </summary>
public class LORNETIASoundPlayer : LORNETIASingleton<LORNETIASoundPlayer>
{
    public void PlayOneShot(AudioClip clip)
    {
    }

    public void PlayErrorSound()
    {
        PlayOneShot(Resources.Load<AudioClip>("Audio/UI_Error"));
    }
}
