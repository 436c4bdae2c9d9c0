/*
 * Base-attack hitbox: when it hits a layer 9 collider whose EnemyHealth.TakenDamage returns true,
 * it notifies skillSystem, which must be assigned first.
 */
using GameScripts;
using UnityEngine;

namespace GameScripts
{
	public class PlayerBaseAttackMessage : DamageMessage
	{
		public SkillSystem skillSystem
		{
			get;
			set;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.layer == 9 && other.GetComponent<EnemyHealth>().TakenDamage(damage))
			{
				skillSystem.BaseAttackHit();
			}
		}
	}
}
