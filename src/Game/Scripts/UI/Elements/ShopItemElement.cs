/*
 * Holds one shop entry's id, its price label and a map from item type to content element, and
 * passes buy clicks on to the shop controller.
 */
using System;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using RocketUtils.SerializableDictionary;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class ShopItemElement : MonoBehaviour
    {
        [Serializable]
        public class ShopContentElementDictionary: SerializableDictionary<ShopItemType, ShopContentElement>
        {
        }
        
        public string PriceText
        {
            get => _priceText.text;
            set => _priceText.text = value;
        }
        
        public string Id;
        [SerializeField] private Text _priceText;
        
        public ShopContentElementDictionary ElementDictionary;
        
        public void BuyButtonClicked()
        {
            // When the item contains coins, the coin element's transform goes with the purchase;
            // items without coins pass null instead.
            if (ElementDictionary.ContainsKey(ShopItemType.Coin))
            {
                SingletonBehaviour<ShopController>.Instance.PurchaseItem(Id,
                ElementDictionary[ShopItemType.Coin].transform);
                return;
            }

            SingletonBehaviour<ShopController>.Instance.PurchaseItem(Id,
                null);
        }
    }
}
