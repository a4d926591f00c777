// Unity's part for the game's scene: the shop page (ShopController, its special-offer button, the hourly reward card).
using Game.Scripts.Controllers;
using Game.Scripts.UI.Elements;
using Game.Scripts.Views.Elements;
using TMPro;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        private static void BuildShop()
        {
            var shop = Add<ShopController>(GameController.gameObject);
            shop._specialOfferButton = Make<SpecialOfferElement>("SpecialOfferButton", _shopPage);
            shop._specialOfferTimerText = Make<TextMeshProUGUI>("Timer", shop._specialOfferButton.transform);
            Set(shop._specialOfferButton, "_timerText", shop._specialOfferTimerText);
            shop.PurchaseItems = new PurchaseItem[0];
            Make<HourlyRewardElement>("HourlyReward", _shopPage);
        }
    }
}
