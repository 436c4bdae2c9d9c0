using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GameScripts
{
    /// <summary>
    /// The game's wrapper of the store. Product ids come from shopConfig; a purchase is reported
    /// through onBuySuccess only when the store says it was paid.
    /// </summary>
    public class InappController : MonoBehaviour
    {
        public static InappController Instance;

        public static Action<Product> onBuySuccess;

        public ShopConfig shopConfig;

        private void Awake()
        {
            if (Instance)
            {
                DestroyImmediate(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void BuyProduct(string productId)
        {
            StoreStandIn.Purchase(productId, OnPurchaseSuccess, OnPurchaseFail);
        }

        public string GetPrice(string productId)
        {
            return StoreStandIn.GetPrice(productId);
        }

        private void OnPurchaseSuccess(Product product)
        {
            if (onBuySuccess != null)
            {
                onBuySuccess(product);
            }
        }

        private void OnPurchaseFail(string reason)
        {
            Debug.Log(reason);
        }
    }
}
