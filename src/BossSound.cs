/*
 * Plays the boss's hurt and melee one-shots from listAudio slots 0 and 1, and plays skill clips by
 * index, either looping or once.
 */
using UnityEngine;

public class BossSound : SoundPlay
{
    public AudioClip[] listClipSkillAttack;

    public void HurtSound()
    {
        PlayOneShot(listAudio[0]);
    }

    public void MeleAttackSound()
    {
        PlayOneShot(listAudio[1]);
    }

    public void SkillSound(int index, bool isLoop = false)
    {
        if (isLoop)
        {
            Play(listClipSkillAttack[index], true);
        }
        else
        {
            PlayOneShot(listClipSkillAttack[index]);
        }
    }
}
