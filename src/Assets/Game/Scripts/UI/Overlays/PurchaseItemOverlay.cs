/*
 * Overlay that shows an item from PurchaseItemOverlayParams and buys it with coins through
 * ShopController. Open fills the labels before the base view opens. TryPurchase closes the overlay
 * only when the purchase goes through.
 */
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Assets.Game.Scripts.Models.NavParams;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Dranolio.Plugins.PanNavigation.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.UI.Overlays
{
    public class PurchaseItemOverlay : OverlayView
    {
        [SerializeField] private TextMeshProUGUI itemNameText;
        [SerializeField] private TextMeshProUGUI itemAmountText;
        [SerializeField] private Image itemImage;
        [SerializeField] private TextMeshProUGUI itemDescriptionText;
        [SerializeField] private TextMeshProUGUI itemPriceText;
        private PurchaseItemOverlayParams _purchaseItemOverlayParams;

        protected override void Open(OverlayParams overlayParams)
        {
            // Params of another type keep the previously stored item and labels.
            if (overlayParams is PurchaseItemOverlayParams purchaseItemOverlayParams)
            {
                _purchaseItemOverlayParams = purchaseItemOverlayParams;
                InitializeInfo();
            }

            base.Open(overlayParams);
            OnOpened();
        }

        protected override void Close()
        {
            base.Close();
            OnClosed();
        }

        private void InitializeInfo()
        {
            itemNameText.text = _purchaseItemOverlayParams.ItemName;
            itemAmountText.text = _purchaseItemOverlayParams.ItemAmount.ToString();
            itemImage.sprite = _purchaseItemOverlayParams.ItemImage;
            itemDescriptionText.text = _purchaseItemOverlayParams.ItemDescription;
            itemPriceText.text = _purchaseItemOverlayParams.ItemPrice.ToString();
        }

        /// <summary>
        /// With fewer coins than the price nothing happens and the overlay stays open; with an
        /// equal or larger balance the item is bought and the overlay closes.
        /// </summary>
        public void TryPurchase()
        {
            if (PlayerData.CoinAmount >= _purchaseItemOverlayParams.ItemPrice)
            {
                SingletonBehaviour<ShopController>.Instance.BuyItemWithCoins(_purchaseItemOverlayParams.ItemType,
                    _purchaseItemOverlayParams.ItemAmount, _purchaseItemOverlayParams.ItemPrice);

                Close();
            }
        }
    }
}
