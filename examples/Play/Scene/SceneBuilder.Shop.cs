// Unity's part for the game's scene: the shop page (ShopController, its items, its special-offer button, the hourly reward card).
using Game.Scripts.Controllers;
using Game.Scripts.UI.Elements;
using Game.Scripts.Views.Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        private static void BuildShop()
        {
            // The ShopController is added to GameController's own object rather than to a new one.
            var shop = Add<ShopController>(GameController.gameObject);
            shop._specialOfferButton = Make<SpecialOfferElement>("SpecialOfferButton", _shopPage);
            // One timer text is shared: the controller holds it, and the special-offer element
            // receives it as _timerText.
            shop._specialOfferTimerText = Make<TextMeshProUGUI>("Timer", shop._specialOfferButton.transform);
            Set(shop._specialOfferButton, "_timerText", shop._specialOfferTimerText);
            shop._specialOfferButton.gameObject.AddComponent<Image>();
            // The lambda calls OpenSpecialOfferPopup on whatever shop the closure holds when the
            // click happens.
            shop._specialOfferButton.gameObject.AddComponent<Button>().onClick.AddListener(() => shop.OpenSpecialOfferPopup());
            // There are five cards. The four on _shopPage become buy buttons, while the Offer card
            // is placed under the special-offer button and so gets no button of its own.
            shop.PurchaseItems = new[]
            {
                Item(_shopPage, "CoinPack", "coins_500", "¥6", PurchaseType.CoinPack, (ShopItemType.Coin, 500)),
                Item(_shopPage, "BigCoinPack", "coins_1200", "¥12", PurchaseType.CoinPack, (ShopItemType.Coin, 1200)),
                Item(_shopPage, "NoAds", "no_ads", "¥18", PurchaseType.NoAds),
                Item(_shopPage, "Bundle", "bundle", "¥30", PurchaseType.Bundle, (ShopItemType.Coin, 1000),
                    (ShopItemType.Undo, 3), (ShopItemType.PopOne, 3), (ShopItemType.RainbowBall, 3)),
                Item(shop._specialOfferButton.transform, "Offer", "special_offer", "¥12",
                    PurchaseType.SpecialOffer | PurchaseType.CoinPack, (ShopItemType.Coin, 2000)),
            };
            // The hourly reward card sits on the shop page with a plain claim button and an
            // ad-rewarded claim button.
            var hourly = Make<HourlyRewardElement>("HourlyReward", _shopPage);
            Set(hourly, "_claimButton", MakeButton("HourlyClaimButton", hourly.transform, null, "领取"));
            Set(hourly, "_rewardedClaimButton", MakeButton("HourlyAdButton", hourly.transform, null, "看广告领取"));
            // The rewarded trigger is named after the ad button made just above.
            Set(hourly, "_rewardedTrigger", RewardedTrigger("HourlyAdButton"));
        }

        // A shop card: its price, a label per content, the store's amounts; a card on the shop page is its buy button.
        private static PurchaseItem Item(Transform parent, string name, string id, string price, PurchaseType type,
            params (ShopItemType Type, float Amount)[] contents)
        {
            var element = Make<ShopItemElement>(name, parent);
            // Only cards placed directly on the shop page get an Image and a Button that call
            // BuyButtonClicked.
            if (parent == _shopPage)
            {
                element.gameObject.AddComponent<Image>();
                element.gameObject.AddComponent<Button>().onClick.AddListener(element.BuyButtonClicked);
            }
            element.Id = id;
            Set(element, "_priceText", Label("Price", element.transform, price));
            // Each card gets a new dictionary, so labels from one card never appear on another.
            element.ElementDictionary = new ShopItemElement.ShopContentElementDictionary();
            var content = new ShopItemDictionary();
            // An empty contents array, as with NoAds, leaves the card with no content labels and
            // an empty Content dictionary.
            foreach (var (item, amount) in contents)
            {
                // A label is named after its item type: for example, (ShopItemType.Coin, 500)
                // gives a label named "Coin".
                var label = Make<ShopContentElement>(item.ToString(), element.transform);
                Set(label, "_contentText", Make<TextMeshProUGUI>("Text", label.transform));
                element.ElementDictionary.Add(item, label);
                // The value is held as object, and Set's return is cast back. This way the entry
                // added to the dictionary is the instance whose _defaultValue was written, for
                // example 500 for the first coin pack.
                object value = new SerializableRemoteFloat();
                content.Add(item, (SerializableRemoteFloat)Set(value, "_defaultValue", amount));
            }
            // The same id goes on both the element and the PurchaseItem, and the content
            // dictionary gives the amounts behind the labels.
            return new PurchaseItem { Id = id, Content = content, Element = element, Type = type };
        }
    }
}
