/*
 * Shared base for power-up buttons. A click uses the power-up directly when a free usage remains.
 * Otherwise it opens a purchase popup if the shop is enabled, or plays a rewarded ad and uses the
 * power-up on success. Subclasses supply whether use is free, the power-up type, the label refresh
 * and the actual use, and they gate use through canUsePowerUp by way of ToggleRewardedButton.
 */
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Core.Events;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Game.Scripts.Utility.RewardedAds;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.AssetManagement;
using Dranolio.Plugins.EventDispatcher;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public abstract class PowerUpElement : MonoBehaviour
    {
        [SerializeField] protected Button rewardedButton;
        [SerializeField] protected RewardedAdTrigger rewardedTrigger;
        [SerializeField] protected Image adImage;
        [SerializeField] protected Text remainingCount;
        [SerializeField] private BuyPowerUpPopupParams _buyParams;

        protected bool waitingForAd;
        protected bool canUsePowerUp;

        /// <summary>
        /// Quantity and price shown in the purchase popup. OnClick reloads both from config by
        /// power-up type before each popup.
        /// </summary>
        protected int itemPurchaseAmount;
        protected int itemPurchasePrice;

        protected abstract bool isFree { get; }
        protected abstract PowerUpType type { get; }
        protected bool isShopActive => GameConfig.Instance.ShopEnabled;

        private void Start()
        {
            GameController.Instance.DoAfterDataLoaded(() =>
            {
                // The first label refresh waits for loaded data and then for a fixed update.
                CoroutineController.DoAfterFixedUpdate(UpdateRemainingText);
            });
        }

        protected abstract void UpdateRemainingText();
        protected abstract void UsePowerUp();

        /// <summary>
        /// Without a shop, a free power-up shows its count and one with no free uses shows the ad
        /// icon. With a shop, the count label shows "+" and the ad icon stays hidden.
        /// </summary>
        protected virtual void ToggleAdImage()
        {
            if (!isShopActive)
            {
                adImage.gameObject.SetActive(!isFree);
                remainingCount.gameObject.SetActive(isFree);
            }
            else
            {
                adImage.gameObject.SetActive(false);
                remainingCount.gameObject.SetActive(true);

                remainingCount.text = "+";
            }
        }

        protected virtual void ToggleRewardedButton(bool toggle)
        {
            // Turning the button off also disposes the rewarded trigger.
            if (!toggle) rewardedTrigger.Dispose();
            canUsePowerUp = toggle;
            rewardedButton.interactable = toggle;
        }

        protected virtual void DataInitialization()
        {
            OnFreeCountChanged();
        }

        protected void OnFreeCountChanged()
        {
            UpdateRemainingText();
        }

        public virtual void OnClick()
        {
            // Ignores clicks while an ad is pending or balls are merging.
            if (waitingForAd || BallSortingController.Merging) return;
            if (isFree)
            {
                UsePowerUp();
                return;
            }

            if (isShopActive)
            {
                switch (type)
                {
                    case PowerUpType.Undo:
                        itemPurchaseAmount = GameConfig.Instance.UndoPurchaseAmount;
                        itemPurchasePrice = GameConfig.Instance.UndoPurchasePrice;
                        break;   
                   case PowerUpType.Rainbow:
                        itemPurchaseAmount = GameConfig.Instance.RainbowBallPurchaseAmount;
                        itemPurchasePrice = GameConfig.Instance.RainbowBallPrice;
                        break;
                   case PowerUpType.Bomb:
                        itemPurchaseAmount = GameConfig.Instance.BombBallPurchaseAmount;
                        itemPurchasePrice = GameConfig.Instance.BombBallPrice;
                        break;
                }
                
                // Name, image, description and item type come from the serialized params. Only the
                // amount and price are replaced.
                var param = new BuyPowerUpPopupParams(_buyParams.ItemName, itemPurchaseAmount, _buyParams.ItemImage,
                    _buyParams.ItemDescription, itemPurchasePrice, _buyParams.ItemType,"BuyPowerUpPopup",
                    NavigationType.Queue);
                Nav.Popup.Register(param);
                return;
            }

            // Set before the ad is triggered, so repeated clicks are ignored until success or
            // failure clears it.
            waitingForAd = true;
            rewardedTrigger
                .OnSuccess(() =>
                {
                    // isFree is false on this path, so the power-up is used without spending a
                    // free usage.
                    UsePowerUp();
                    rewardedTrigger.Dispose();
                    waitingForAd = false;
                })
                .OnFail(() =>
                {
                    rewardedTrigger.Dispose();
                    waitingForAd = false;
                })
                .Trigger();
        }
    }
}
