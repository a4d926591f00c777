/*
 * Bundles one shop item's display data, amount, price and ShopItemType for a purchase popup,
 * passed on as PopupParams. The base constructor receives the content type and navigation type
 * unchanged. The constructor only copies its arguments into fields that stay writable afterwards.
 */
using System;
using Game.Scripts.Controllers;
using Dranolio.Plugins.PanNavigation.Models;
using UnityEngine;

namespace Game.Scripts.Models.NavParams
{
    /// <summary>
    /// Serializable lets Unity serialize these public fields.
    /// </summary>
    [Serializable]
    public class BuyPowerUpPopupParams : PopupParams
    {
        public string ItemName;
        public int ItemAmount;
        public Sprite ItemImage;
        public string ItemDescription;
        public int ItemPrice;
        public ShopItemType ItemType;

        public BuyPowerUpPopupParams(
            string itemName,
            int itemAmount,
            Sprite itemImage,
            string itemDescription,
            int itemPrice,
            ShopItemType itemType,
            string contentType,
            NavigationType navigationType)
            : base(contentType, navigationType)
        {
            ItemName = itemName;
            ItemAmount = itemAmount;
            ItemImage = itemImage;
            ItemDescription = itemDescription;
            ItemPrice = itemPrice;
            ItemType = itemType;
        }
    }
}
