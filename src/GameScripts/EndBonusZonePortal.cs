/*
 * On the first 2D trigger contact, this broadcasts ComeOutPortal. It then shows an interstitial ad
 * and flags it on GameManager if one is loaded, or requests one otherwise.
 */
using UnityEngine;

namespace GameScripts
{
    public class EndBonusZonePortal : MonoBehaviour
    {
        private bool _endBonusZone;
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            // After the first contact, _endBonusZone makes every later contact do nothing.
            if (_endBonusZone) return;
            _endBonusZone = true;
            CustomMessage.MessageManager.Broadcast<GameState>(CustomMessage.MessageName.GameStateChange, GameState.ComeOutPortal);
            if (Singleton<AdmobAds>.Instance.IsLoaded())
            {
                GameManager.instance.isAdShowing = true;
                Singleton<AdmobAds>.Instance.ShowInterstitial();
            }
            else
            {
                Singleton<AdmobAds>.Instance.RequestInterstitial();
            }
        }
    }
}
