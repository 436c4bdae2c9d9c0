/*
 * Sets looping on each enable and, when isPlayOnAwake is on, plays the first listAudio clip.
 */
using UnityEngine;

public class MusicPlay : SoundPlay
{
    public bool isPlayOnAwake = true;
    public bool isLooping = true;



    private void OnEnable()
    {
        _audioSource.loop = isLooping;
        if (isPlayOnAwake)
        {
            Play(listAudio[0], isLooping);
        }
    }
}
