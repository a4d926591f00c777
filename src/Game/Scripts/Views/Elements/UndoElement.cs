/*
 * Undo power-up button built on PowerUpElement. It is disabled each time it is enabled and becomes
 * usable half a second after a ball is thrown. On use it raises UndoUsed, spends a free usage if
 * any remain, and reports the click and the item change.
 */
using System;
using Game.Scripts.Controllers;
using Game.Scripts.Behaviours;
using Game.Scripts.Core.Events;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Utility.RewardedAds;
using Dranolio.Plugins.EventDispatcher;
using RocketCoroutine;
using UnityEngine;

namespace Game.Scripts.Views.Elements
{
    public class UndoElement : PowerUpElement
    {
        public static event Action UndoUsed;

        protected override bool isFree => PlayerData.UndoFreeUsages > 0;
        protected override PowerUpType type => PowerUpType.Undo;

        private void OnEnable()
        {
            ThrowingBallBehaviour.BallThrown += OnBallThrown;
            PlayerData.UndoUsageCountChanged += OnFreeCountChanged;
            // No undo is offered until a ball has been thrown.
            ToggleRewardedButton(false);
        }

        private void OnDisable()
        {
            ThrowingBallBehaviour.BallThrown -= OnBallThrown;
            PlayerData.UndoUsageCountChanged -= OnFreeCountChanged;
        }

        private void OnBallThrown(BallBehaviour ball, float angle)
        {
            // Each throw schedules its own enable 0.5 seconds later.
            CoroutineController.DoAfterGivenTime(0.5f, () => { ToggleRewardedButton(true); });
        }

        protected override void UsePowerUp()
        {
            if (!canUsePowerUp) return;
            // Disabling here allows one undo per throw, until the next throw enables the button
            // again.
            ToggleRewardedButton(false);
            canUsePowerUp = false;
            UndoUsed?.Invoke();
            if (isFree)
            {
                PlayerData.UndoFreeUsages--;
            }

            //留存点击数据打点
                ReportManager.ReportButtonClick("主界面button","1","撤销",1);
                
            UpdateRemainingText();
            
            // The reported change is the free count after the decrement. For example, 3 free uses
            // leave 2.
            int itemChange = PlayerData.UndoFreeUsages;
            ReportManager.ReportItemFlow(0, 1, "撤销", 0, 1, itemChange, "核心玩法使用消耗");
        }

        protected override void DataInitialization()
        {
            base.DataInitialization();
            itemPurchaseAmount = GameConfig.Instance.UndoPurchaseAmount;
            itemPurchasePrice = GameConfig.Instance.UndoPurchasePrice;
        }

        protected override void UpdateRemainingText()
        {
            var freeUsages = PlayerData.UndoFreeUsages;
            remainingCount.text = freeUsages.ToString();

            // Same label rule as the bomb button: the number stays while the shop is on and free
            // uses remain.
            if (freeUsages < 1 || !isShopActive)
                ToggleAdImage();
        }
    }
}
