/*
 * Stores the shop's store item lists, gem packs and gem-to-coin exchanges as an asset, and maps
 * item names to store ids. Each lookup builds its dictionary from the list on its first call and
 * reuses it afterwards, so list changes made after that first call are not seen.
 */
using System;
using System.Collections.Generic;
using Library;
using UnityEngine;



[CreateAssetMenu(fileName = "ShopConfig", menuName = "ScriptableObject/ShopConfig")]
public class ShopConfig : ScriptableObject
{
    [Header("Cac goi NonComsumable")] public NonComsumableItem[] listNonComsumable;

    [Header("Cac goi NonComsumable")] public ComsumableItem[] listComsumable;

    [Header("Cac goi gem")] public GemPack[] listGemPack;
    
    [Header("Cac goi coin")] public GemToCoinExchange[] listGemToCoinExchange;
    
    public int valueFreeGemWatchAds
    {
        // Random.Range with int bounds excludes the maximum, so each read returns a fresh value
        // from 5 to 10.
        get { return UnityEngine.Random.Range(5, 11); }
    }

    private Dictionary<NonComsumableItemName, string> dicNonComsumable;

    public string GetNonComsumableInAppId(NonComsumableItemName name)
    {
        if (dicNonComsumable == null)
        {
            dicNonComsumable = new Dictionary<NonComsumableItemName, string>();
            for (var i = 0; i < listNonComsumable.Length; i++)
            {
                // Add throws if two entries share an itemName.
                dicNonComsumable.Add(listNonComsumable[i].itemName, listNonComsumable[i].inAppId);
            }
        }
        var result = string.Empty;
        // TryGetValue overwrites result with null for an unknown name, so unknown names return
        // null rather than an empty string.
        dicNonComsumable.TryGetValue(name, out result);
        return result;
    }

    private Dictionary<ComsumableItemName, string> dicComsumable;
    public string GetComsumableInAppId(ComsumableItemName name)
    {
        if (dicComsumable == null)
        {
            dicComsumable = new Dictionary<ComsumableItemName, string>();
            for (var i = 0; i < listComsumable.Length; i++)
            {
                dicComsumable.Add(listComsumable[i].itemName, listComsumable[i].inAppId);
            }
        }
        var result = string.Empty;
        dicComsumable.TryGetValue(name, out result);
        return result;
    }
    
    
    [Serializable]
    public class NonComsumableItem
    {
        public NonComsumableItemName itemName;
        public string inAppId;
    }

    [Serializable]
    public class ComsumableItem
    {
        public ComsumableItemName itemName;
        public string inAppId;
    }

    /// <summary>
    /// One offer: pay gemPay gems to get coinReceive coins.
    /// </summary>
    [Serializable]
    public class GemToCoinExchange
    {
        public int gemPay;
        public int coinReceive;
    }
    
    [Serializable]
    public class GemPack
    {
        public string inAppId;
        public int gemNumber;
    }
}
