// Unity's part for the game's scene: the main menu's carousel with its pages and tab buttons, the HUD (score, level,
// coins, power-ups, medals, multiplier), the tutorial hand, the floating texts, the cursor and the loading view.
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Enums;
using Assets.Game.Scripts.Behaviours;
using Assets.Game.Scripts.Views.Elements;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models.NavParams;
using Game.Scripts.UI.Elements;
using Game.Scripts.UI.Slider;
using Game.Scripts.Utility.Interpolation;
using Game.Scripts.Utility.RewardedAds;
using Game.Scripts.Utility.RewardedAds.Handlers;
using Game.Scripts.Views.Elements;
using Dranolio.Plugins.PanNavigation.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        /// <summary>
        /// The carousel and its pages are kept in fields so BuildTabs can reach them after BuildHud
        /// creates them.
        /// </summary>
        private static NewCarouselSlider _carousel;
        private static RectTransform _shopPage;
        private static RectTransform _gamePage;
        private static RectTransform _leaderboardPage;
        /// <summary>
        /// RewardedTrigger reads this as each handler's _screenBlocker.
        /// </summary>
        private static GameObject _adScreenBlocker;

        private static void BuildHud()
        {
            // MainMenu's transform parents the carousel, the menu buttons, the coins and the tab
            // bar; the in-game HUD goes under _gamePage.
            var menu = MainMenu.transform;
            _carousel = Make<NewCarouselSlider>("Carousel", menu);
            // Page 1 is the game page, the second of shop, game and leaderboard. BuildTabs marks
            // the same index active.
            _carousel.InitialPage = 1;
            var scroller = Make<ScrollRect>("Viewport", _carousel.transform);
            // The carousel and its viewport both take the full host screen size.
            _carousel.GetComponent<RectTransform>().sizeDelta = new Vector2(EngineHost.ScreenWidth, EngineHost.ScreenHeight);
            scroller.GetComponent<RectTransform>().sizeDelta = new Vector2(EngineHost.ScreenWidth, EngineHost.ScreenHeight);
            var content = Make("Content", scroller.transform).GetComponent<RectTransform>();
            // Content grows to its preferred width while the horizontal layout lines the three
            // pages up side by side. The scroll rect moves between them horizontally only.
            Add<ContentSizeFitter>(content.gameObject).horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            Add<HorizontalLayoutGroup>(content.gameObject);
            scroller.content = content;
            scroller.horizontal = true;
            scroller.vertical = false;
            var surface = Add<NewSliderSurfaceElement>(_carousel.gameObject);
            Set(surface, "_slider", _carousel);
            Set(surface, "_scroller", scroller);
            _shopPage = Make("ShopPage", content).GetComponent<RectTransform>();
            _gamePage = Make("GamePage", content).GetComponent<RectTransform>();
            _leaderboardPage = Make("LeaderboardPage", content).GetComponent<RectTransform>();
            // _contentRoot and _pagesRoot are the same Content object. _pages and _scroller are
            // also what Commands.Show reads for its page line.
            Set(_carousel, "_scaler", _canvas.GetComponent<CanvasScaler>());
            Set(_carousel, "_viewRoot", _carousel.GetComponent<RectTransform>());
            Set(_carousel, "_contentRoot", content);
            Set(_carousel, "_pagesRoot", content);
            Set(_carousel, "_scroller", scroller);
            Set(_carousel, "_pages", new List<RectTransform> { _shopPage, _gamePage, _leaderboardPage });
            Set(_carousel, "_shopPage", _shopPage);
            Set(_carousel, "_gamePage", _gamePage);
            Set(_carousel, "_leaderboardPage", _leaderboardPage);
            // BuildTabs must run before the _shopButton line below, which reads the button back
            // from the carousel where BuildTabs stored it.
            BuildTabs(menu);

            Set(MainMenu, "_carouselSlider", _carousel);
            Set(MainMenu, "_renderTextureImage", Make<RawImage>("Board", _gamePage));
            var vibration = Make<Image>("VibrationToggle", menu).gameObject.AddComponent<Toggle>();
            // Toggle changes are reported to MainMenu.OnVibrationToggled.
            vibration.onValueChanged.AddListener(MainMenu.OnVibrationToggled);
            Set(MainMenu, "_vibrationToggle", vibration);
            Set(MainMenu, "_shopButton", Get(_carousel, "_shopButton"));
            // The settings button calls OpenSettingsPopup on a ProfileController added to
            // GameController's object; the leaderboard button gets no listener.
            MakeButton("SettingsButton", menu, Add<ProfileController>(GameController.gameObject).OpenSettingsPopup);
            MakeButton("LeaderboardButton", menu);

            var game = _gamePage;
            // Each text comes from Label under a child named for its role: Score, HighScore,
            // Center, Side, Badge and Timer.
            var score = Make<ScoreTextBehaviour>("Scores", game);
            Set(score, "_scoreText", Label("Text", Make("Score", score.transform).transform));
            Set(score, "_highScoreText", Label("Text", Make("HighScore", score.transform).transform));
            var level = Make<LevelTextBehaviour>("Level", game);
            Set(level, "_centerText", Label("Text", Make("Center", level.transform).transform));
            Set(level, "_sideLevelText", Label("Text", Make("Side", level.transform, false).transform));
            // Fill is parented by looking up LevelBar by name under the game page, so the bar has
            // to be made first. Show prints this Fill's fillAmount as the bar line.
            Set(Make<LevelBarBehaviour>("LevelBar", game), "_innerBar", Make<Image>("Fill", game.Find("LevelBar")));
            // Coins sits under the menu, not the game page, and MovingCrystalAnimator gets that
            // same transform as its _targetPosition.
            Set(Make<CoinTextBehaviour>("Coins", menu), "_coinText", Label("Text", menu.Find("Coins")));
            Set(GameController.GetComponent<MovingCrystalAnimator>(), "_targetPosition", menu.Find("Coins"));
            var multiplier = Make<ScoreMultiplierElement>("Multiplier", game);
            Set(multiplier, "_multiplierText", Label("Text", Make("Badge", multiplier.transform).transform));
            Set(multiplier, "_timerText", Label("Text", Make("Timer", multiplier.transform, false).transform));
            Medals(game);
            // The balloon button's clicks go to MultiplierBalloonElement.OnPointerClick. The same
            // button is handed to the spawner built with the board.
            var balloon = MakeButton("BalloonButton", game);
            var balloonElement = Add<MultiplierBalloonElement>(balloon.gameObject);
            balloon.onClick.AddListener(balloonElement.OnPointerClick);
            Set(balloonElement, "_rewardAdTrigger", RewardedTrigger("BalloonButton"));
            Set(_balloonSpawner, "_baloonButton", balloon);
            var anchor = Make("BalloonSpawnPoint", game).GetComponent<RectTransform>();
            // The spawn anchor is placed by world position, at (0, 1650, 0).
            anchor.position = new Vector3(0, 1650, 0);
            Set(_balloonSpawner, "_spawnRectPoint", anchor);

            var powerUps = Make("PowerUps", game).transform;
            Set(MainMenu, "_jokerButton", powerUps.gameObject);
            // Three power-ups; each gets a button with its element, a shop item type, and a label
            // string passed as the item.
            PowerUp<UndoElement>("UndoButton", powerUps, "撤销", ShopItemType.Undo);
            PowerUp<PopOneElement>("BombButton", powerUps, "炸弹", ShopItemType.PopOne);
            PowerUp<RainbowBallElement>("RainbowButton", powerUps, "彩虹球", ShopItemType.RainbowBall);

            // The hand's Image has no sprite, so Show does not list it as text; it appears only by
            // name on the marks line.
            var hand = Make<TutorialHandBehaviour>("TutorialHand", game, false);
            hand.gameObject.AddComponent<Image>();
            Set(GameController.GetComponent<TutorialController>(), "_hand", hand);
            var floating = GameController.GetComponent<FloatingTextController>();
            Set(floating, "_comboTextParent", Make("FloatingTexts", game).transform);
            Set(floating, "_floatingStarParent", Make("Stars", game).transform);
            Set(floating, "_starTarget", Make("StarTarget", game));
            Set(floating, "_comboTextPrefab", FloatingText<ComboFloatingText>("ComboText"));
            Set(floating, "_multiplyTextPrefab", FloatingText<MultiplierFloatingText>("MultiplyText"));
            Set(floating, "_shufflingTextPrefab", FloatingText<ShufflingFloatingText>("ShufflingText"));
            // The star prefab is passed as a GameObject, while the three text prefabs come from
            // FloatingText.
            Set(floating, "_floatingStarPrefab", Make<FloatingStar>("FloatingStar", _prefabs).gameObject);

            Set(GameController, "_slider", _carousel);
            // Cursor and LoadingView are made on the canvas, and both are names Show looks for on
            // its marks line.
            Set(GameController, "_cursor", Make<Image>("Cursor", _canvas, false).gameObject);
            Set(GameController, "_loadingView", Make<Image>("LoadingView", _canvas).gameObject);
            BuildTestAds(_canvas);
        }

        // Bottom tabs: shop, game, leaderboard; each opens its page of the carousel.
        private static void BuildTabs(Transform menu)
        {
            var bar = Make<BottomTabButtonsElement>("TabBar", menu);
            Set(bar, "_slider", _carousel);
            Set(bar, "_screenBlocker", Make("ScreenBlocker", bar.transform, false));
            // The three arrays line up by index: page, tab name and animator.
            var pages = new[] { _shopPage, _gamePage, _leaderboardPage };
            var names = new[] { "ShopTab", "GameTab", "LeaderboardTab" };
            var animators = new InterpolationAnimator[3];
            for (var i = 0; i < 3; i++)
            {
                // The page is copied to a local so each tab's lambda captures its own page. The
                // loop's i is a single shared variable and would be 3 by the time any tab is
                // clicked.
                var page = pages[i];
                var tab = MakeButton(names[i], bar.transform, () => _carousel.OpenPage(page));
                tab.gameObject.AddComponent<LayoutElement>();
                // The chained Set calls fill carouselSlider and selfButton on the one
                // CarouselButtonBehaviour.
                Set(Set(Add<CarouselButtonBehaviour>(tab.gameObject), "carouselSlider", _carousel), "selfButton", tab);
                animators[i] = Add<InterpolationAnimator>(tab.gameObject);
                // ButtonAnimator gets the LayoutElement added just above, and is then passed to
                // Fill together with the tab.
                var animator = new ButtonAnimator { Element = tab.GetComponent<LayoutElement>() };
                Fill(animator, tab);
                Set(animators[i], "_animatable", animator);
                // Only the game tab starts active, matching InitialPage 1.
                Set(animators[i], "_active", i == 1);
            }
            // The bar's _buttons array is what Show reads for the highlighted tabs.
            Set(bar, "_buttons", animators);
            Set(_carousel, "_bottomTabButtonsElement", bar);
            // The carousel's shop and leaderboard buttons are the tabs at indices 0 and 2.
            Set(_carousel, "_shopButton", animators[0].GetComponent<Button>());
            Set(_carousel, "_leaderboardButton", animators[2].GetComponent<Button>());
        }

        // The medal button (its icon, a dark cover while there is none) and the strip it opens: one medal a rank, the next
        // one with a hint. The medal art and hint texts are MedalController's table.
        private static void Medals(Transform game)
        {
            var button = Make<MedalButton>("MedalButton", game);
            // MedalButton's OnClick is wired to a Button added on its own object.
            button.gameObject.AddComponent<Button>().onClick.AddListener(button.OnClick);
            Set(button, "_medal", Make<Image>("Icon", button.transform));
            var cover = Make<Image>("Locked", button.transform);
            cover.sprite = Blank("Locked");
            Set(button, "_blackenContainer", cover.transform);
            // The medal template under _prefabs has the same Icon and Locked cover as the button,
            // plus a Hint child whose text keeps the {PlaceHolder} token.
            var medal = Make<MedalElement>("Medal", _prefabs);
            Set(medal, "_icon", Make<Image>("Icon", medal.transform));
            var locked = Make<Image>("Locked", medal.transform);
            locked.sprite = Blank("Locked");
            Set(medal, "_blackenContainer", locked.transform);
            Set(medal, "_hintContainer", Make("Hint", medal.transform).transform);
            // Hint is found by name under the medal, so it has to be made first.
            var hint = Make<TMPro.TextMeshProUGUI>("Text", medal.transform.Find("Hint"));
            hint.text = "合成 {PlaceHolder} 解锁";
            Set(medal, "_hintText", hint);
            var strip = Make<MedalContainer>("MedalStrip", game);
            Set(strip, "_container", Make("Medals", strip.transform).GetComponent<RectTransform>());
            Set(strip, "_medalButton", button);
            Set(strip, "_medalPrefab", medal);
            // Three entries, with ranks 1 to 3 taken from i + 1: 2048 gets Medal1, 2048k gets
            // Medal2 and 2048m gets Medal3. Each text becomes its PlaceHolderText.
            Set(GameController.GetComponent<MedalController>(), "_medalDictionary", new[] { "2048", "2048k", "2048m" }.Select((text, i) =>
                new MedalDictionary { Rank = (Rank)(i + 1), Data = new MedalData { Icon = Blank("Medal" + (i + 1)), PlaceHolderText = text } }).ToList());
        }

        private static void PowerUp<T>(string name, Transform parent, string item, ShopItemType type) where T : PowerUpElement
        {
            var button = MakeButton(name, parent);
            var element = Add<T>(button.gameObject);
            button.onClick.AddListener(element.OnClick);
            Set(element, "rewardedButton", button);
            Set(element, "remainingCount", Label("Count", button.transform));
            Set(element, "adImage", Make<Image>("AdImage", button.transform, false));
            // The item string is passed as both the first and fourth argument, and both numeric
            // arguments are 0. It also gets a Blank() sprite, the BuyPowerUpPopup key and
            // NavigationType.Queue.
            Set(element, "_buyParams", new BuyPowerUpPopupParams(item, 0, Blank(), item, 0, type, "BuyPowerUpPopup", NavigationType.Queue));
            // Each power-up gets its own trigger, with its button's name as the reason.
            Set(element, "rewardedTrigger", RewardedTrigger(name));
        }

        // A rewarded-ad trigger: its pipe's one handler (blocker, loading / no-internet / ads-not-ready overlays).
        private static RewardedAdTrigger RewardedTrigger(string reason)
        {
            // Each call builds a new handler and pipe, so no two triggers share a pipe.
            var handler = new GameRewardedAdTriggerHandler();
            // The blocker is whatever the field holds at the time of the call.
            Set(handler, "_screenBlocker", _adScreenBlocker);
            var pipe = Set(new RewardedTriggerPipe(), "_handlers", new List<IRewardedTriggerStateHandler> { handler });
            // The trigger gets the reason string and the pipe holding its single handler.
            return Set(Set(new RewardedAdTrigger(), "_reason", reason), "_triggerPipe", pipe);
        }

        private static GameObject FloatingText<T>(string name) where T : FloatingUIObject
        {
            // Each floating-text prefab is a Text under _prefabs with the given FloatingUIObject
            // subtype added.
            var text = Make<Text>(name, _prefabs).gameObject;
            text.AddComponent<RectTransform>();
            var floating = Add<T>(text);
            // _textObject is filled only when it is still null after Add, so a value the component
            // set itself is kept.
            if (Get(floating, "_textObject") == null)
            {
                Set(floating, "_textObject", text.GetComponent<Text>());
            }
            // Only ComboFloatingText also gets its RectTransform.
            if (typeof(T) == typeof(ComboFloatingText))
            {
                Set(floating, "_rectTransform", text.GetComponent<RectTransform>());
            }
            return text;
        }
    }
}
