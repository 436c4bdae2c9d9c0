/*
 * Tracks an enemy's hit points. TakenDamage subtracts damage, raises the global combo, reports
 * (current, max) through changeHealth, and calls baseEnemy.OnDeath once health reaches zero or
 * below. ResetValue must run first: _currentHealth starts at 0, so every hit is refused until
 * then.
 */
using System;
using UnityEngine;

namespace GameScripts
{
    public class EnemyHealth : MonoBehaviour
    {
        [SerializeField] private BaseEnemy baseEnemy;
        [SerializeField] private int health = 1;

        private int _currentHealth;
        
        public Action<int, int> changeHealth { get; set; }

        public bool isImmuneDamage { get; set; }

        public bool TakenDamage(int dmg)
        {
            // The enemy is already dead. For example, with health 3, hits of 2 leave 1 and then
            // -1, killing it once, and a third hit returns false.
            if (_currentHealth <= 0)
            {
                return false;
            }

            if (isImmuneDamage)
            {
                return false;
            }

            GameController.instance.combo++;
            if (GameController.instance.combo > 4)
            {
                GamePlayUIController.instance.pnlGamePlay.SetCombo(GameController.instance.combo);
            }

            _currentHealth -= dmg;

            if (changeHealth != null)
            {
                changeHealth(_currentHealth, health);
            }
            
            if (_currentHealth <= 0)
            {
                baseEnemy.OnDeath();
            }

            return true;
        }

        public void ResetValue()
        {
            isImmuneDamage = false;
            _currentHealth = health;
            
            if (changeHealth != null)
            {
                changeHealth(_currentHealth, health);
            }
        }


    }
}
