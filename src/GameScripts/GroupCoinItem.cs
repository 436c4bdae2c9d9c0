/*
 * On each enable, it shows one randomly chosen coin layout and reactivates every coin in it,
 * bringing back coins that were hidden when collected.
 */
using UnityEngine;

using CustomPool;

namespace GameScripts
{
    public class GroupCoinItem : MonoBehaviour
    {
        [System.Serializable]
        public struct GroupCoin
        {
            public GameObject[] listCoin;
        }

        public GameObject[] listParent;
        public GroupCoin[] listGroupCoin;

        private void OnEnable()
        {
            int currentIndex = UnityEngine.Random.Range(0, listParent.Length);

            for (int i = 0; i < listParent.Length; i++)
            {
                listParent[i].SetActive(i == currentIndex);
            }

            // listGroupCoin is indexed by the same choice, so entry i must hold the coins under
            // listParent[i].
            for (int i = 0; i < listGroupCoin[currentIndex].listCoin.Length; i++)
            {
                listGroupCoin[currentIndex].listCoin[i].SetActive(true);
            }
        }


    }
}
