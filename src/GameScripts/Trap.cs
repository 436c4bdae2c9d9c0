/*
 * A damaging trap. A collider on the layer with mask bit 1024 takes damage through its
 * BaseCharacterTakeDamage. With despawnOnTrigger set, the trap dies at once and hides its sprite
 * until ResetValue.
 */
using UnityEngine;

namespace GameScripts
{
    public class Trap : NormalEnemy
    {
        [SerializeField] protected int damage = 1;
        public GameObject m_Sprite;

        public bool despawnOnTrigger;

        void OnTriggerEnter2D(Collider2D other) 
        {
            if ((1 << other.gameObject.layer & 1024) == 1024)
            {
                other.GetComponent<BaseCharacterTakeDamage>().TakeDamage(damage);
                if (despawnOnTrigger)
                {
                    // Goes through the full OnDeath, so effects, sound and the trap-kill count all
                    // fire.
                    OnDeath();
                }
            }
        }

        public override void ResetValue()
        {
            base.ResetValue();
            m_Sprite.SetActive(true);
        }

        public override void OnDeath()
        {
            base.OnDeath();
            m_Sprite.SetActive(false);
        }

        /// <summary>
        /// Does not call the base, so unitKillCount stays untouched.
        /// </summary>
        public override void KillUnitCount() {
            GameController.instance.trapKillCount ++;
            QuestManager.modifyPropertyValue(TrackingPropertyName.DestroyTrapCount, ModifyType.ADD, 1);
        }
    }
}
