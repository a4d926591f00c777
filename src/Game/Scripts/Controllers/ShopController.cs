/*
 * Runs the in-app shop and a timed special offer. Initialize waits for game data, then sets up the
 * offer and fills in the shop item labels. Store purchases and restores go through AppStore
 * callbacks, and a successful purchase credits each entry in the item's Content through AddItem.
 * The special offer loops through two coroutines that call back into each other: SpecialOfferTimer
 * counts down to a server-time deadline and then starts SpecialOfferCooldown, whose completion
 * starts a new timer. Both persist their progress in PlayerData so they can resume after a
 * restart. _timerState and OnSpecialOfferTimerStateChanged report the current phase to listeners.
 */
using System;
using System.Collections;
using System.Globalization;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using Game.Scripts.UI.Elements;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using RocketAd;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketLog;
using RocketUtils;
using Billing;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Scripts.Controllers
{
    /// <summary>
    /// Inspector entry for one product: store Id, the amounts it grants per item type, its UI
    /// element and its PurchaseType flags.
    /// </summary>
    [Serializable]
    public struct PurchaseItem
    {
        public string Id;
        public ShopItemDictionary Content;
        public ShopItemElement Element;
        public PurchaseType Type;
        public ShopContentElement ExtraTextContainer;

        private bool _isCoinPack => Type.HasFlag(PurchaseType.CoinPack);
    }

    /// <summary>
    /// Maps each grantable item type to the amount one purchase grants.
    /// </summary>
    [Serializable]
    public class ShopItemDictionary : RocketUtils.SerializableDictionary.SerializableDictionary<ShopItemType, SerializableRemoteFloat>
    {
    }

    [Serializable]
    public struct SerializableRemoteFloat
    {
        [SerializeField] private bool _hasRemoteKey;
        [SerializeField] private string _key;
        [SerializeField] private float _defaultValue;

        /// <summary>
        /// Returns only the serialized default value.
        /// </summary>
        public float Value => _defaultValue;
    }

    [Serializable]
    public struct SerializableRemoteString
    {
        [SerializeField] private bool _hasRemoteKey;
        [SerializeField] private string _key;
        [SerializeField] private string _defaultValue;

        public string Value => _defaultValue;
    }

    public class ShopController : SingletonBehaviour<ShopController>
    {
        public PurchaseItem[] PurchaseItems;
        public event Action<TimerState> OnSpecialOfferTimerStateChanged;
        public TimeSpan specialOfferTimeDiff { get; private set; }
        public string specialOfferTimeDiffAsString { get; private set; }
        public TextMeshProUGUI _specialOfferTimerText;
        public SpecialOfferElement _specialOfferButton;
        private Transform _coinAnimStart;
        private Coroutine _specialOfferCoroutine;
        private Coroutine _specialOfferCooldownCoroutine;
        private TimerState _timerState;
        private RocLog _log = new RocLog("ShopController");
        public TimerState TimerState => _timerState;
        /// <summary>
        /// True only while the cooldown coroutine is tracked; CooldownCompleted clears the field
        /// when the cooldown ends.
        /// </summary>
        public bool IsSpecialOfferOnCooldown => _specialOfferCooldownCoroutine != null;

        #region Special Offer Specifications

        private int _specialOfferDuration => Singleton<GameConfig>.Instance.SpecialOfferDuration;

        /// <summary>
        /// Recomputed on each read: server time now plus SpecialOfferDuration hours. Example: with
        /// a duration of 24, reading it gives a deadline one day ahead of the current server time.
        /// </summary>
        private DateTime _specialOfferEndTime =>
            GameController.Instance.ServerTimeNow.AddHours(_specialOfferDuration);

        /// <summary>
        /// First item flagged SpecialOffer, searched again on each access; reading Id or Content
        /// assumes such an item is configured.
        /// </summary>
        private PurchaseItem SpecialOfferItem =>
            Array.Find(PurchaseItems, item => item.Type.HasFlag(PurchaseType.SpecialOffer));

        #endregion

        protected override void OnAwake()
        {
            GameController.Instance.DoAfterDataLoaded(Initialize);
        }

        private void Initialize()
        {
            // With the shop disabled, the offer button is hidden and no timer, cooldown or label
            // setup takes place.
            if (!Singleton<GameConfig>.Instance.ShopEnabled)
            {
                _specialOfferButton.gameObject.SetActive(false);
                return;
            }

            if (RocAdController.Instance.IsForcedAdsActive && Singleton<GameConfig>.Instance.SpecialOfferEnabled &&
                !PlayerData.SpecialOfferBought)
            {
                // CooldownCompleted resets the stored cooldown to the full config value, so a
                // smaller stored value means a cooldown was interrupted and is resumed. Otherwise
                // the saved deadline is used, or a new one if none was stored.
                if (PlayerData.SpecialOfferCooldown < Singleton<GameConfig>.Instance.SpecialOfferCooldown)
                    StartSpecialOfferCooldown();
                else
                    StartSpecialOfferTimer(!string.IsNullOrEmpty(PlayerData.SpecialOfferEndTime)
                        ? DateTime.Parse(PlayerData.SpecialOfferEndTime)
                        : _specialOfferEndTime);
            }

            RefreshShop();

            // Shows the offer popup automatically only in a later session and only while the
            // countdown is running.
            if (!GameController.Instance.IsFirstSession && RocAdController.Instance.IsForcedAdsActive &&
                Singleton<GameConfig>.Instance.SpecialOfferEnabled && !PlayerData.SpecialOfferBought &&
                TimerState == TimerState.Running)
            {
                OpenSpecialOfferPopup(true);
            }
        }

        public void RestorePurchases()
        {
            if (!InternetConnectionController.HasConnection)
            {
                Nav.Overlay.Open("NoInternetOverlay");
                return;
            }

            // The loading overlay is closed in the restore callback whatever the restore result
            // is.
            Nav.Overlay.Open("LoadingOverlay");
            AppStore.Restore(restored => OnRestorationFinished());
        }

        private void RefreshShop()
        {
            // The offer button is hidden when ads are no longer forced, offers are disabled, or
            // the offer was already bought.
            if (!RocAdController.Instance.IsForcedAdsActive || !Singleton<GameConfig>.Instance.SpecialOfferEnabled ||
                PlayerData.SpecialOfferBought)
                _specialOfferButton.gameObject.SetActive(false);

            foreach (var item in PurchaseItems)
            {
                // Once forced ads are off, no-ads products are hidden and their labels skipped.
                if (item.Type.HasFlag(PurchaseType.NoAds) && !RocAdController.Instance.IsForcedAdsActive)
                {
                    item.Element.gameObject.SetActive(false);
                    continue;
                }

                foreach (var content in item.Element.ElementDictionary)
                {
                    if (content.Key == ShopItemType.Coin)
                    {
                        // Coin amounts are displayed scaled by one million and formatted through
                        // Scientify and Beautify. Example: a configured 2.5 displays as the
                        // formatted value of 2,500,000.
                        var totalAmount = item.Content[content.Key].Value * 1000000;
                        content.Value.ContentText =
                            totalAmount.Scientify().Beautify();

                        continue;
                    }

                    // Other item amounts are shown as plain numbers formatted with the invariant
                    // culture.
                    content.Value.ContentText =
                        item.Content[content.Key].Value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        private void OnDestroy()
        {
        }

        private void OnRestorationFinished()
        {
            Nav.Overlay.Close();
        }

        public void PurchaseItem(string Id, Transform coinPosition)
        {
            if (!InternetConnectionController.HasConnection)
            {
                Nav.Overlay.Open("NoInternetOverlay");
                // Cleared so a later coin credit is not tied to a stale animation start.
                _coinAnimStart = null;
                return;
            }

            // Remembered for AddItem, which uses it to animate coins from this position once the
            // purchase succeeds.
            _coinAnimStart = coinPosition;
            AppStore.Purchase(Id, (paid, reason) => OnPurchaseFinished(Id, paid, reason));
        }

        private void OnPurchaseFinished(string id, bool paid, string reason)
        {
            if (!paid)
            {
                _log.Warning($"Purchase of {id} failed: {reason}");
                Nav.Overlay.Open(ContentTypes.PurchaseFailedOverlay);
                return;
            }

            // Content amounts are cast to int when credited, so any fractional part is dropped.
            var item = Array.Find(PurchaseItems, purchaseItem => purchaseItem.Id == id);
            foreach (var content in item.Content)
            {
                AddItem(content.Key, (int) content.Value.Value);
            }

            // Marking the offer bought and refreshing hides the offer button.
            if (item.Type.HasFlag(PurchaseType.SpecialOffer))
            {
                PlayerData.SpecialOfferBought = true;
                RefreshShop();
            }

            if (item.Type.HasFlag(PurchaseType.NoAds))
            {
                // Turning forced ads off and refreshing hides the no-ads products and the offer
                // button.
                RocAdController.Instance.IsForcedAdsActive = false;
                RefreshShop();
            }

            Nav.Overlay.Open(ContentTypes.PurchaseSuccessfulOverlay);
        }

        /// <summary>
        /// Grants the item and subtracts the price without checking the balance; the caller decides
        /// whether the player can afford it, and the spend is reported with the new balance.
        /// </summary>
        public void BuyItemWithCoins(ShopItemType item, int amount, int price)
        {
            AddItem(item, amount);
            PlayerData.CoinAmount -= price;
            ReportManager.ReportMoneyFlow(0, 0, price, PlayerData.CoinAmount, "购买道具");
        }

        private void AddItem(ShopItemType item, int amount)
        {
            _log.Debug("*** Add item.");
            switch (item)
            {
                // Each consumable adds to its stored free-usage count and reports the change with
                // the new total.
                case ShopItemType.Undo:
                    PlayerData.UndoFreeUsages += amount;
                    ReportManager.ReportItemFlow(0, 1, "撤销", 1, amount, PlayerData.UndoFreeUsages, "购买");
                    break;
                case ShopItemType.PopOne:
                    PlayerData.PopOneFreeUsages += amount;
                    ReportManager.ReportItemFlow(0, 2, "炸弹", 1, amount, PlayerData.PopOneFreeUsages, "购买");
                    break;
                case ShopItemType.RainbowBall:
                    PlayerData.RainbowBallFreeUsages += amount;
                    ReportManager.ReportItemFlow(0, 3, "彩虹球", 1, amount, PlayerData.RainbowBallFreeUsages, "购买");
                    break;
                case ShopItemType.Coin:
                {
                    // With an animation start set, coins are credited only after the next overlay
                    // closes. In the purchase flow, that overlay is the success overlay opened at
                    // the end of OnPurchaseFinished. The crystal animation then runs from the
                    // stored position, and its completion callback adds the coins.
                    if (_coinAnimStart)
                    {
                        _log.Debug("**** Add item Coin");

                        void OverlayOnClosed(string obj)
                        {
                            _log.Debug("**** OverlayOnClosed");
                            // The handler unsubscribes itself, so it runs only once.
                            Nav.Overlay.Closed -= OverlayOnClosed;

                            MovingCrystalAnimator.Instance.transform.position = _coinAnimStart.position;
                            MovingCrystalAnimator.Instance.Move(() =>
                            {
                                PlayerData.CoinAmount += amount;
                                ReportManager.ReportMoneyFlow(0, 1, amount, PlayerData.CoinAmount, "购买金币");
                            });
                        }

                        Nav.Overlay.Closed += OverlayOnClosed;
                    }
                    else
                    {
                        // Without an animation start, coins are credited immediately.
                        PlayerData.CoinAmount += amount;
                        ReportManager.ReportMoneyFlow(0, 1, amount, PlayerData.CoinAmount, "购买金币");
                    }

                    break;
                }
            }
        }

        public void StartSpecialOfferTimer(DateTime endTime)
        {
            // No new countdown can start while a cooldown is running; CooldownCompleted clears the
            // field before it calls this method.
            if (_specialOfferCooldownCoroutine != null)
                return;

            // A deadline already passed, for example one saved before a long absence, goes
            // straight to the cooldown.
            if (endTime <= GameController.Instance.ServerTimeNow)
            {
                StartSpecialOfferCooldown();
                return;
            }

            _specialOfferButton.gameObject.SetActive(!PlayerData.SpecialOfferBought);
            _timerState = TimerState.Started;
            // StartCoroutine runs the iterator up to its first yield right away, so the state is
            // already Running and the end time is saved before the event below is raised.
            _specialOfferCoroutine = StartCoroutine(SpecialOfferTimer(endTime, TimerCompleted));
            OnSpecialOfferTimerStateChanged?.Invoke(_timerState);
        }

        public void PurchaseSpecialOffer(Transform coinPos)
        {
            PurchaseItem(SpecialOfferItem.Id, coinPos);
        }

        public void OpenSpecialOfferPopup(bool isAutomatic = false)
        {
            if (isAutomatic && !Singleton<GameConfig>.Instance.AutomaticSpecialOfferPopupEnabled)
                return;

            var amount = SpecialOfferItem.Content[ShopItemType.Coin].Value;
            Nav.Popup.Register(new SpecialOfferPopupParams(amount, SpecialOfferItem.Element.PriceText));
        }

        private void StartTimerEditor()
        {
            // Starts a one-day countdown directly, skipping the cooldown and expiry checks in
            // StartSpecialOfferTimer.
            _timerState = TimerState.Started;
            _specialOfferCoroutine = StartCoroutine(SpecialOfferTimer(
                GameController.Instance.ServerTimeNow.AddDays(1),
                TimerCompleted));
            OnSpecialOfferTimerStateChanged?.Invoke(_timerState);
        }

        #region OnTimerCompleted, SpecialOfferTimer, SpecialOfferCooldown

        private void TimerCompleted()
        {
            // The saved deadline is cleared so the next timer gets a new one instead of reusing an
            // expired one.
            PlayerData.SpecialOfferEndTime = string.Empty;

            StartSpecialOfferCooldown();
            // StartSpecialOfferCooldown has already set the state to Ended, so listeners see Ended
            // here.
            OnSpecialOfferTimerStateChanged?.Invoke(_timerState);
        }
        
        private void StartSpecialOfferCooldown()
        {
            _specialOfferButton.gameObject.SetActive(false);

            _timerState = TimerState.Ended;
            _specialOfferCooldownCoroutine = StartCoroutine(SpecialOfferCooldown(CooldownCompleted));
        }
        
        private void CooldownCompleted()
        {
            // Restores the full cooldown value. Initialize relies on this: a stored value below
            // the config value means an unfinished cooldown.
            PlayerData.SpecialOfferCooldown = Singleton<GameConfig>.Instance.SpecialOfferCooldown;
            _specialOfferCooldownCoroutine = null;
            StartSpecialOfferTimer(_specialOfferEndTime);
        }

        private IEnumerator SpecialOfferTimer(DateTime endTime, Action completeCallback)
        {
            _timerState = TimerState.Running;
            OnSpecialOfferTimerStateChanged?.Invoke(_timerState);

            // Saved with the default DateTime format and read back by DateTime.Parse in
            // Initialize, so both must use the same culture to round-trip.
            PlayerData.SpecialOfferEndTime = endTime.ToString();

            while (endTime > GameController.Instance.ServerTimeNow)
            {
                specialOfferTimeDiff = endTime - GameController.Instance.ServerTimeNow;
                // Hours are total hours, so durations over a day are not wrapped. Example: 1 day 2
                // h 3 min 4 s shows as 26:03:04.
                specialOfferTimeDiffAsString =
                    $"{(int) specialOfferTimeDiff.TotalHours:00}:{specialOfferTimeDiff.Minutes:00}:{specialOfferTimeDiff.Seconds:00}";

                if (_specialOfferTimerText)
                    _specialOfferTimerText.text = "<mspace=11>" + specialOfferTimeDiffAsString;
                // Real-time waits keep the countdown running when Time.timeScale changes.
                yield return new WaitForSecondsRealtime(1f);
            }

            completeCallback?.Invoke();
        }

        private IEnumerator SpecialOfferCooldown(Action onCompleteCallback)
        {
            var seconds = 1f;

            while (PlayerData.SpecialOfferCooldown > 0)
            {
                // The stored value drops by one before each one-second wait, so the saved
                // remainder survives a restart. Example: a cooldown of 3 finishes after three
                // waits.
                PlayerData.SpecialOfferCooldown -= seconds;
                yield return new WaitForSecondsRealtime(seconds);
            }

            onCompleteCallback?.Invoke();
        }

        #endregion
    }
}
