/*
 * Plays the first listAudio clip once whenever any 2D trigger is entered.
 */
using UnityEngine;

public class SoundPlayOnTrigger : SoundPlay
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        PlayOneShot(0);
    }
}
