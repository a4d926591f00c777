/*
 * A popup for a special coin offer. Open fills the coin amount and price from
 * SpecialOfferPopupParams, and Update shows the shop's remaining offer time every frame while
 * open. The purchase button asks ShopController to buy the offer, passing the coin position. Close
 * stops the timer and removes the listener, so reopening does not add a second one.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Popups
{
    public class SpecialOfferPopup : PopupView
    {
        #region Fields

        [SerializeField] private Button _purchaseButton;
        [SerializeField] private TMP_Text _coinsText;
        [SerializeField] private TMP_Text _timerText;
        [SerializeField] private TMP_Text _priceText;
        [SerializeField] private Transform _coinPos;

        private bool _timerActive;
        
        private SpecialOfferPopupParams _params;
        
        #endregion

        #region Messages

        protected override void Open(PopupParams popupParams)
        {
            if (popupParams is SpecialOfferPopupParams param)
            {
                Initialize(param);
            }
            base.Open(popupParams);
        }

        protected override void Close()
        {
            // Cleared first so Update stops writing the timer as soon as closing starts.
            _timerActive = false;
            _purchaseButton.onClick.RemoveAllListeners();
            base.Close();
        }

        private void Update()
        {
            // Stays off when the popup opens without SpecialOfferPopupParams, leaving the timer
            // text unchanged.
            if (!_timerActive)
            {
                return;
            }

            _timerText.text = SingletonBehaviour<ShopController>.Instance.specialOfferTimeDiffAsString;
        }

        #endregion
        
        #region Implementation

        private void Initialize(SpecialOfferPopupParams parameters)
        {
            _params = parameters;
            
            _coinsText.text = _params.CoinAmount.Scientify().Beautify(2);
            _priceText.text = _params.PriceText;
            _timerActive = true;
            
            // Each Open adds one listener, and Close removes it.
            _purchaseButton.onClick.AddListener(Purchase);
        }

        private void Purchase()
        {
            SingletonBehaviour<ShopController>.Instance.PurchaseSpecialOffer(_coinPos);
        }
        
        #endregion
    }
}
