/*
 * Player sound effects by fixed listAudio slots: 0 death, 1 played looping on death, 2 hurt, 3
 * jump, 4 landing, 5 item, 6 coin and 7 the looping run sound.
 */
using System;
using UnityEngine;

namespace GameScripts
{
    public class PlayerSound : SoundPlay
    {
        public AudioClip[] clipBaseAttack;
        public void PlayBaseAttackSound()
        {
            // Int Range excludes the maximum, so any clip in clipBaseAttack can be picked.
            var index = UnityEngine.Random.Range(0, clipBaseAttack.Length);
            PlayOneShot(clipBaseAttack[index]);
        }

        public void PlayerDie()
        {
            //tat run audio
            Play(1, true);
            PlayOneShot(listAudio[0]);
        }

        public void PlayerHurt()
        {
            PlayOneShot(listAudio[2]);
        }

        public void PlayerJump()
        {
            //tat run audio
            StopSound();
            PlayOneShot(3);
        }

        public void PlayerRun()
        {
            Play(7, true);
        }

        public void PlayerGrounding()
        {
            PlayOneShot(4);
        }

        public void ItemCollect()
        {
            PlayOneShot(5);
        }

        public void CoinCollect()
        {
            PlayOneShot(6);
        }
    }
}
