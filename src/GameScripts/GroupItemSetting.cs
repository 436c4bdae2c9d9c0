/*
 * Inspector settings for item spawning: delays are drawn at random from a range and divided by 7,
 * and groups give a random pool key on each read.
 */
using UnityEngine;
using CustomPool;
namespace GameScripts
{
    [System.Serializable]
    public class GroupItemSetting
    {
        public Vector2 rangeItem;
        public float currentDelaySpawnItem {get;set;}
        public PoolKey[] listPoolKey;
        public PoolKey poolKey {
            // The int Range excludes the upper bound, so it returns a valid index.
            get{return listPoolKey[UnityEngine.Random.Range(0,listPoolKey.Length)];}
        }
		public void  GetDelaySpawnItem()
		{
            // E.g. a range of 7 to 14 gives a delay between 1 and 2.
            currentDelaySpawnItem = Random.Range(rangeItem.x, rangeItem.y) / 7;
		}
    }

    [System.Serializable]
    public class SpecialItemSetting
    {
        public Vector2 rangeSpecialTile;
        public float currentDelaySpawnSpecialItem {get;set;}
        public PoolKey poolKey;
        public void GetDelaySpawnSpecialItem()
        {
            currentDelaySpawnSpecialItem = Random.Range(rangeSpecialTile.x, rangeSpecialTile.y) / 7;
        }
    }
}
