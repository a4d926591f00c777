/*
 * Bomb power-up button built on PowerUpElement. It can be used only while the throwing ball is
 * normal. Each use announces itself through PowerUpBallUsed with the bomb type, spends a free
 * usage if one remains, and keeps the count label in step with the player's free usages.
 */
using System;
using Game.Scripts.Behaviours;
using Game.Scripts.Core.Events;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Dranolio.Plugins.EventDispatcher;
using UnityEngine;
using UnityEngine.Rendering.VirtualTexturing;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class PopOneElement : PowerUpElement
    {
        public static event Action<EBallType> PowerUpBallUsed;

        protected override bool isFree
        {
            get { return PlayerData.PopOneFreeUsages > 0; }
        }

        protected override PowerUpType type => PowerUpType.Bomb;

        private void OnEnable()
        {
            ThrowingBallBehaviour.BallChanged += OnThrowingBallChanged;
            PlayerData.PopOneUsageCountChanged += OnFreeCountChanged;
        }

        private void OnDisable()
        {
            ThrowingBallBehaviour.BallChanged -= OnThrowingBallChanged;
            PlayerData.PopOneUsageCountChanged -= OnFreeCountChanged;
        }

        protected override void UsePowerUp()
        {
            if (!canUsePowerUp) return;
            // Disables the button at once. It is enabled again when the throwing ball changes back
            // to normal.
            ToggleRewardedButton(false);
            PowerUpBallUsed?.Invoke(EBallType.Bomb);

            if (isFree)
            {
                PlayerData.PopOneFreeUsages--;
            }

            ReportManager.ReportButtonClick("主界面button","2","炸弹",1);
            
            UpdateRemainingText();
            
            // The reported item change is the free count left after the decrement.
            int itemChange = PlayerData.PopOneFreeUsages;
            ReportManager.ReportItemFlow(0, 2, "炸弹", 0, 1, itemChange, "核心玩法使用消耗");
        }


        private void OnThrowingBallChanged(EBallType ballType)
        {
            ToggleRewardedButton(ballType == EBallType.Normal);
        }

        protected override void DataInitialization()
        {
            base.DataInitialization();
            itemPurchaseAmount = GameConfig.Instance.BombBallPurchaseAmount;
            itemPurchasePrice = GameConfig.Instance.BombBallPrice;
        }

        protected override void UpdateRemainingText()
        {
            var freeUsages = PlayerData.PopOneFreeUsages;
            remainingCount.text = freeUsages.ToString();

            // With the shop on and free usages left, the label keeps the number. Otherwise
            // ToggleAdImage chooses between the ad icon and the "+" label.
            if (freeUsages < 1 || !isShopActive)
                ToggleAdImage();
        }
    }
}
