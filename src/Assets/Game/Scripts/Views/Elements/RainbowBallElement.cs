using System;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Views.Elements;

namespace Assets.Game.Scripts.Views.Elements
{
    // The rainbow ball power-up button: swaps the next ball for a rainbow ball.
    public class RainbowBallElement : PowerUpElement
    {
        public static event Action<EBallType> PowerUpBallUsed;

        protected override bool isFree
        {
            get { return PlayerData.RainbowBallFreeUsages > 0; }
        }

        protected override PowerUpType type => PowerUpType.Rainbow;

        private void OnEnable()
        {
            ThrowingBallBehaviour.BallChanged += OnThrowingBallChanged;
            PlayerData.RainbowBallUsageCountChanged += OnFreeCountChanged;
        }

        private void OnDisable()
        {
            ThrowingBallBehaviour.BallChanged -= OnThrowingBallChanged;
            PlayerData.RainbowBallUsageCountChanged -= OnFreeCountChanged;
        }

        protected override void UsePowerUp()
        {
            if (!canUsePowerUp) return;
            ToggleRewardedButton(false);
            PowerUpBallUsed?.Invoke(EBallType.Rainbow);

            if (isFree)
            {
                PlayerData.RainbowBallFreeUsages--;
            }

            ReportManager.ReportButtonClick("主界面button", "3", "彩虹球", 1);

            UpdateRemainingText();

            int itemChange = PlayerData.RainbowBallFreeUsages;
            ReportManager.ReportItemFlow(0, 3, "彩虹球", 0, 1, itemChange, "核心玩法使用消耗");
        }

        private void OnThrowingBallChanged(EBallType ballType)
        {
            ToggleRewardedButton(ballType == EBallType.Normal);
        }

        protected override void DataInitialization()
        {
            base.DataInitialization();
            itemPurchaseAmount = GameConfig.Instance.RainbowBallPurchaseAmount;
            itemPurchasePrice = GameConfig.Instance.RainbowBallPrice;
        }

        protected override void UpdateRemainingText()
        {
            var freeUsages = PlayerData.RainbowBallFreeUsages;
            remainingCount.text = freeUsages.ToString();

            if (freeUsages < 1 || !isShopActive)
                ToggleAdImage();
        }
    }
}
