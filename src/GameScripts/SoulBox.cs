/*
 * A health pickup box. Enabling it shows the box and stops its particles. A trigger contact hides
 * the box, plays the particles, broadcasts a HealthItem collect message and spawns a soul effect
 * at spawnSoulPos.
 */
using UnityEngine;

using CustomMessage;
using CustomPool;

namespace GameScripts
{
    public class SoulBox : ResetValueObject
    {
        public GameObject gojSoulBox;
        public ParticleSystem particle;
        public Transform spawnSoulPos;

        void OnEnable() {
            // Runs on every enable, so a re-enabled box is shown again.
            ResetValue();
        }

        void OnTriggerEnter2D(Collider2D other) 
        {
            gojSoulBox.SetActive(false);
            particle.Play();
            MessageManager.Broadcast(MessageName.CollectItem, CollectiblesItemType.HealthItem);
            PoolManager.GetPool(PoolName.PoolEfx).Spawn(PoolKey.Efx_SoulHealthFly, spawnSoulPos.position, true);
        }

        public override void ResetValue()
        {
            base.ResetValue();
            gojSoulBox.SetActive(true);
            particle.Stop();
        }
    }
}
