/*
 * Adds shared death behavior for ordinary enemies. Death plays every dead-effect particle system,
 * counts the kill and plays sound 0, and ResetValue stops those particles again.
 */
using UnityEngine;

namespace GameScripts {
    public abstract class NormalEnemy : BaseEnemy
    {
        public ParticleSystem[] listPtsDeadEfx;

        public override void OnDeath()
        {
            base.OnDeath();
            // The list is null-checked, so a missing list just skips the effects.
            if (listPtsDeadEfx != null)
            {
                for (int i = 0; i < listPtsDeadEfx.Length; i++)
                {
                    listPtsDeadEfx[i].Play();
                }
            }

            KillUnitCount();

            soundPlay.PlayOneShot(0);
        }

        /// <summary>
        /// Virtual so subclasses can count differently. Trap overrides it to count traps instead of
        /// units.
        /// </summary>
        public virtual void KillUnitCount() {
            QuestManager.modifyPropertyValue(TrackingPropertyName.KillMonsterCount, ModifyType.ADD, 1);
            GameController.instance.unitKillCount ++;
        }

        public override void ResetValue()
        {
            base.ResetValue();
            if (listPtsDeadEfx != null)
            {
                for (int i = 0; i < listPtsDeadEfx.Length; i++)
                {
                    listPtsDeadEfx[i].Stop();
                }
            }
        }
    }
}
