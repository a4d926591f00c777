// Text animators, simple panels, Fentator's number animators, the PanNavigation demo.
using System.Collections.Generic;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Demo;
using Dranolio.Plugins.PanNavigation.Models;
using Fentator.FloatingPoint;
using Fentator.Views;
using RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes;
using RalriNex.Packages.SimpleNav;
using RalriNex.Packages.TextAnimator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Packages
{
    public static partial class Program
    {
        // "+N" totals shown 0.5 s after the last Add, with a coin that fades out.
        public static (QueuedTotalTextAnimator Totals, Text Text, Image Coin) Totals() => Scene(() =>
        {
            var go = Ui("Totals");
            var text = Ui("Text", go.transform).AddComponent<Text>();
            var coin = Ui("Coin", go.transform).AddComponent<Image>();
            // The coin image carries the fade behaviour and is also its AnimationTarget.
            var fade = coin.gameObject.AddComponent<ActivationFadeAnimationBehaviour>();
            Set(fade, "AnimationTarget", coin.transform);
            // The animator's private fields are filled by name through Set: the Text it writes, a
            // 0.5 s delay, a 0.5 s vertical movement and the coin's fade as its coin animation.
            var totals = go.AddComponent<QueuedTotalTextAnimator>();
            Set(totals, "_text", text);
            Set(totals, "_delay", 0.5f);
            Set(totals, "_verticalMovementDuration", 0.5f);
            Set(totals, "_coinAnimation", fade);
            return (totals, text, coin);
        });

        private static void TextAnimators()
        {
            // Timeline: Add(5) at 0 s, Add(3) at 0.2 s, first read at 0.6 s and second read at 0.8
            // s. The first read is 0.4 s after the last Add, inside the 0.5 s delay; the second is
            // 0.6 s after it, past the delay.
            var (totals, text, coin) = Totals();
            totals.Add(5);
            Run(0.2f);
            totals.Add(3);
            Run(0.4f);
            var early = text.text;
            Run(0.2f);
            Print($"Add(5), Add(3) 0.2 s apart: shown \"{early}\" 0.4 s later, \"{text.text}\" once 0.5 s passed without an Add");
            // Another 0.7 s, 1.5 s in all, lets the coin's fade run before its alpha is read.
            Run(0.7f);
            Print($"  the coin faded out: alpha {coin.color.a:0.00}");
            // This Add comes after the earlier total was shown, so it starts a new wait; the 0.6 s
            // that follows covers the 0.5 s delay.
            totals.Add(2);
            Run(0.6f);
            Print($"then Add(2): \"{text.text}\"");
        }

        /// <summary>
        /// The class passes itself to Panel&lt;ShopPanel&gt;. The code below reaches the panel only
        /// through the static Instance and the static Opened and Closed events.
        /// </summary>
        public class ShopPanel : Panel<ShopPanel>
        {
        }

        /// <summary>
        /// It carries no data of its own; it exists only so Open can be given a PanelParams.
        /// </summary>
        private class ShopParams : RalriNex.Packages.SimpleNav.PanelParams
        {
        }

        private static void SimplePanels()
        {
            // ShopPanel.Instance is read right after LoadScene returns, so the panel object has to
            // exist by the time the scene callback has run.
            EngineHost.LoadScene(() => Ui("ShopPanel").AddComponent<ShopPanel>());
            // The handlers are attached after the scene is built, so the list records only the
            // Close and Open below; each entry carries the GameObject's name.
            var events = new List<string>();
            ShopPanel.Opened += p => events.Add("Opened " + p.name);
            ShopPanel.Closed += p => events.Add("Closed " + p.name);
            ShopPanel.Instance.Close();
            // activeSelf is captured between Close and Open, so the printed line shows both states
            // of the same object.
            var closed = ShopPanel.Instance.gameObject.activeSelf;
            ShopPanel.Instance.Open(new ShopParams());
            Print($"Close(): active {closed}; Open(params): active {ShopPanel.Instance.gameObject.activeSelf}; events: {string.Join(", ", events)}");
        }

        // A MoneyIndicator on a Text and a TextMeshPro score.
        public static (MoneyIndicator Money, Text MoneyText, TextMeshProUGUI Score) Counters() => Scene(() =>
        {
            // The MoneyIndicator shares a GameObject with the Text it writes. The TextMeshPro
            // score is a sibling under Canvas and is only returned, for the caller to hand to an
            // animator.
            var canvas = Ui("Canvas");
            var moneyText = Ui("Money", canvas.transform).AddComponent<Text>();
            var money = moneyText.gameObject.AddComponent<MoneyIndicator>();
            Set(money, "_text", moneyText);
            return (money, moneyText, Ui("Score", canvas.transform).AddComponent<TextMeshProUGUI>());
        });

        private static void Animators()
        {
            var (money, moneyText, score) = Counters();
            // InitializeValue sets the starting figure and UpdateValue starts the move to 2500.
            // The two reads fall at 0.25 s, halfway through the 0.5 s the print line names, and at
            // 0.55 s, past its end.
            money.InitializeValue(1000);
            money.UpdateValue(2500);
            Run(0.25f);
            var half = moneyText.text;
            Run(0.3f);
            Print($"MoneyIndicator (NumberAnimator) 1000 -> 2500 in 0.5 s: {half} at 0.25 s, {moneyText.text} at the end");

            // This animator is built in code around the score label, not added as a component.
            // first holds the label's text before any UpdateValue.
            var animator = new ScientificNumberAnimator(score, 1500);
            var first = score.text;
            var done = false;
            // ScientificFloat(2.5f, 6) is the 2.5e6 target in the print line. The callback sets
            // done, so completed shows whether the 0.5 s run finished within the 0.55 s waited.
            animator.UpdateValue(new ScientificFloat(2.5f, 6), 0.5f, () => done = true);
            Run(0.25f);
            var mid = score.text;
            Run(0.3f);
            Print($"ScientificNumberAnimator {first} -> 2.5e6: {mid} at 0.25 s, {score.text} at the end, completed {done}");
        }

        // Nav with the demo views as definitions; returns the list its open and close events go to.
        public static List<string> NavScene()
        {
            // The list is created outside the scene callback and returned, so later Open and Close
            // calls keep adding to the list the caller holds.
            var events = new List<string>();
            EngineHost.LoadScene(() =>
            {
                var root = Ui("Navigation");
                // PopupManager, OverlayManager and PanelManager are fetched from root right after
                // Nav is added, with no null check. The code relies on them being on that object
                // by then.
                root.AddComponent<Canvas>();
                root.AddComponent<Nav>();
                var popups = root.GetComponent<PopupManager>();
                popups.BackgroundImage = Ui("PopupBackground", root.transform, false).AddComponent<RawImage>();
                popups.PopupRaycastBlocker = Ui("RaycastBlocker", root.transform, false);
                root.GetComponent<OverlayManager>().BackgroundImage = Ui("OverlayBackground", root.transform, false).AddComponent<RawImage>();
                // Each view object is made under root and registered with its manager under a
                // string key. Navigation's Open and Register calls use these same keys.
                root.GetComponent<PanelManager>().AddDefinition("MyPanel", Ui("MyPanel", root.transform, false).AddComponent<MyPanel>());
                popups.AddDefinition("MyPopup", Ui("MyPopup", root.transform, false).AddComponent<MyPopup>());
                popups.AddDefinition("MyAsyncPopup", Ui("MyAsyncPopup", root.transform, false).AddComponent<MyAsyncPopup>());
                root.GetComponent<OverlayManager>().AddDefinition("MyOverlay", Ui("MyOverlay", root.transform, false).AddComponent<MyOverlay>());
            });
            // These handlers are attached after LoadScene, so nothing opened during scene setup is
            // recorded. Run(0.1f) lets the scene advance before the list is returned.
            Nav.Panel.Opened += t => events.Add("panel+ " + t);
            Nav.Panel.Closed += t => events.Add("panel- " + t);
            Nav.Popup.Opened += t => events.Add("popup+ " + t);
            Nav.Popup.Closed += t => events.Add("popup- " + t);
            Nav.Overlay.Opened += t => events.Add("overlay+ " + t);
            Nav.Overlay.Closed += t => events.Add("overlay- " + t);
            Run(0.1f);
            return events;
        }

        private static void Navigation()
        {
            var events = NavScene();
            // Every call below is followed by a Run, so each open or close gets frames to play out
            // before the next call or check.
            Nav.Panel.Open("MyPanel");
            Nav.Overlay.Open("MyOverlay");
            Run(0.5f);
            Nav.Overlay.Close();
            Run(0.5f);
            Nav.Popup.Register("MyPopup");
            Run(0.5f);
            // This checks both that a popup view is current and that its GameObject is active.
            var popupShown = Nav.Popup.ActivePopupView != null && Nav.Popup.ActivePopupView.gameObject.activeSelf;
            Nav.Popup.Close();
            Run(0.5f);
            // The async popup names MyOverlay as its loading overlay. The longer 1 s wait leaves
            // time for loading before the type check.
            Nav.Popup.Register(new AsyncPopupParams("MyAsyncPopup", loadingOverlayContentType: "MyOverlay"));
            Run(1f);
            // The test is true only when the current popup view is a MyAsyncPopup, so a MyPopup
            // still showing would report false.
            var asyncShown = Nav.Popup.ActivePopupView is MyAsyncPopup;
            Nav.Popup.Close();
            Run(0.5f);
            Nav.Panel.Close();
            Run(0.1f);
            Print($"MyPopup shown {popupShown}; MyAsyncPopup shown after loading behind MyOverlay {asyncShown}");
            Print("events: " + string.Join(", ", events));
        }
    }
}
