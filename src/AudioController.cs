using System;

/// <summary>
/// Game-wide sound switches. SoundPlay components read them, and pause or resume on audioPause.
/// </summary>
public static class AudioController
{
    public static Action<bool> audioPause;

    public static bool isAudioEnable = true;

    public static float soundEfxVolume = 1f;

    /// <summary>
    /// Set by GameManager from its inspector field.
    /// </summary>
    public static SoundPlay clickSound;

    public static void SoundClickButton()
    {
        if (clickSound)
        {
            clickSound.PlayOneShot(0);
        }
    }
}
