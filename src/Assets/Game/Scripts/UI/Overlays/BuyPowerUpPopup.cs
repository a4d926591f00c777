/*
 * Popup that shows a power-up offer and buys it with coins, or sends the player to the shop when
 * coins fall short. Open fills the labels from BuyPowerUpPopupParams. The purchase handler then
 * either buys through ShopController or closes the popup and clicks the main menu's shop button
 * once the popup is gone.
 */
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Game.Scripts.UI.Panels;
using RalriNex.Packages.CoroutineController;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Dranolio.Plugins.PanNavigation.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.UI.Overlays
{
    public class BuyPowerUpPopup : PopupView
    {
        [SerializeField] private TextMeshProUGUI itemNameText;
        [SerializeField] private TextMeshProUGUI itemAmountText;
        [SerializeField] private Image itemImage;
        [SerializeField] private TextMeshProUGUI itemDescriptionText;
        [SerializeField] private TextMeshProUGUI itemPriceText;

        private MainMenuPanel _mainMenuPanel;
        private BuyPowerUpPopupParams _buyPowerUpPopupParams;

        protected override void Open(PopupParams popupParams)
        {
            // Params of another type leave the previous offer and labels in place.
            if (popupParams is BuyPowerUpPopupParams parameters)
            {
                _buyPowerUpPopupParams = parameters;
                InitializeInfo();
            }

            base.Open(popupParams);
            OnOpened();
        }

        private void InitializeInfo()
        {
            itemNameText.text = _buyPowerUpPopupParams.ItemName;
            itemAmountText.text = _buyPowerUpPopupParams.ItemAmount.ToString();
            itemImage.sprite = _buyPowerUpPopupParams.ItemImage;
            itemDescriptionText.text = _buyPowerUpPopupParams.ItemDescription;
            itemPriceText.text = _buyPowerUpPopupParams.ItemPrice.ToString();
        }

        public void OnPurchaseButtonClicked()
        {
            // An exact balance is enough: 100 coins buy an item priced 100.
            if (PlayerData.CoinAmount >= _buyPowerUpPopupParams.ItemPrice)
            {
                SingletonBehaviour<ShopController>.Instance.BuyItemWithCoins(_buyPowerUpPopupParams.ItemType,
                    _buyPowerUpPopupParams.ItemAmount, _buyPowerUpPopupParams.ItemPrice);

                Close();
                return;
            }

            if (!_mainMenuPanel)
            {
                _mainMenuPanel = FindObjectOfType<MainMenuPanel>();
            }

            // Without a main menu panel the popup stays open and nothing happens.
            if (!_mainMenuPanel)
            {
                return;
            }

            // The shop click waits until this popup's object is inactive, so the shop opens only
            // after the close below has taken effect.
            RocketCoroutine.CoroutineController.DoAfterCondition(() => !gameObject.activeSelf, ()=>
            {
                _mainMenuPanel.ShopButton.onClick.Invoke();
            },null);

            Close();
        }
    }
}
