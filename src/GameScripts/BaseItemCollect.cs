/*
 * Base for item collectors; CollectItem does nothing until a subclass overrides it.
 */
using CustomPool;
using DG.Tweening;
using GameScripts;
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class BaseItemCollect : MonoBehaviour
    {
        public virtual  void CollectItem(CollectiblesItemType itemType)
        {
            
        }
    }
}
