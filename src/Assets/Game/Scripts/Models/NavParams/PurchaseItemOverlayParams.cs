/*
 * Carries an item's display data, price and shop type to PurchaseItemOverlay. The overlay shows
 * the texts and uses the price, type and amount when buying with coins.
 */
using Game.Scripts.Controllers;
using Dranolio.Plugins.PanNavigation.Models;
using UnityEngine;

namespace Assets.Game.Scripts.Models.NavParams
{
    public class PurchaseItemOverlayParams : OverlayParams
    {
        public string ItemName;
        public int ItemAmount;
        public Sprite ItemImage;
        public string ItemDescription;
        public int ItemPrice;
        public ShopItemType ItemType;
        
        /// <summary>
        /// Unlike the purchase result params, the content type has no default and must be supplied
        /// by the caller; the remaining flags still default.
        /// </summary>
        public PurchaseItemOverlayParams(
            string itemName,
            int itemAmount,
            Sprite itemImage,
            string itemDescription,
            int itemPrice,
            ShopItemType itemType,
            string contentType,
            bool ignoreCloseButton = false,
            bool showBackgroundImage = true,
            bool animationEnabled = true)
            : base(contentType, ignoreCloseButton, showBackgroundImage, animationEnabled)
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
