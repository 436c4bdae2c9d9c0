/*
 * Base for damage receivers; TakeDamage does nothing until a subclass overrides it.
 */
using CustomPool;
using GameScripts;
using UnityEngine;
using DG.Tweening;
using CustomMessage;


namespace GameScripts
{
    public  class BaseCharacterTakeDamage : MonoBehaviour
    {
        

        public virtual void TakeDamage(float dmg)
        {
            
        }
    }
}
