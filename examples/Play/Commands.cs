// The start's commands (README): input to the engine host, and `show`, the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.UI.Popups;
using Play.Scene;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Runs one command line at a time against EngineHost. It writes show's screen and every error
    /// to the given writer, and passes the realtime flag to each wait.
    /// </summary>
    public class Commands
    {
        // Objects whose being shown is all there is to see of them (no text): listed on the `marks:` line.
        private static readonly string[] _marks = { "LoadingView", "TutorialHand", "Cursor", "BalloonButton", "PopupBackground", "OverlayBackground",
            "LoadingOverlay", "NoInternetOverlay", "AdsNotReadyOverlay", "PurchaseSuccessfulOverlay", "PurchaseFailedOverlay" };

        /// <summary>
        /// _out gets show's screen and error lines; commands that succeed write nothing else.
        /// </summary>
        private readonly TextWriter _out;
        private readonly bool _realtime;

        public Commands(TextWriter output, bool realtime = true)
        {
            _out = output;
            _realtime = realtime;
        }

        // Runs one command line; false for quit.
        public bool Run(string line)
        {
            // Only spaces split words, and empty entries are dropped, so doubled spaces don't
            // shift arguments. A blank line leaves words empty, and words[0] then throws
            // IndexOutOfRangeException, which the catch turns into an error line.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // wait N runs the host for N seconds, with the constructor's realtime flag
                        // passed along.
                        EngineHost.Run(Number(words[1]), _realtime);
                        break;
                    case "tap":
                        // tap resolves its target through Find, so a name, a path ending or a
                        // shown Text label all work.
                        EventSystem.Tap(Find(words[1]));
                        break;
                    case "press":
                        EngineHost.PointerPress(Point(words));
                        break;
                    case "move":
                        EngineHost.PointerMove(Point(words));
                        break;
                    case "release":
                        EngineHost.PointerRelease();
                        break;
                    case "throw":
                        // throw X Y is a press at the point and a release exactly one Step later.
                        EngineHost.PointerPress(Point(words));
                        EngineHost.Step();
                        EngineHost.PointerRelease();
                        break;
                    case "swipe":
                        // The two numbers start at words[2] because words[1] is the target's name.
                        EventSystem.Swipe(Find(words[1]), Point(words, 2));
                        break;
                    case "type":
                        // Every word after the name is joined back with single spaces, so runs of
                        // spaces in the typed text shrink to one.
                        var field = Find(words[1]).GetComponent<InputField>() ?? throw new ArgumentException(words[1] + " has no input field");
                        field.text = string.Join(" ", words.Skip(2));
                        // Setting text from code does not raise onEndEdit, so it is invoked by
                        // hand, as if editing had ended.
                        field.onEndEdit.Invoke(field.text);
                        break;
                    case "key":
                        EngineHost.PressKey(words[1]);
                        break;
                    case "pause":
                        // pause drops focus and then pauses; resume undoes the two in reverse
                        // order.
                        EngineHost.Focus(false);
                        EngineHost.Pause(true);
                        break;
                    case "resume":
                        EngineHost.Pause(false);
                        EngineHost.Focus(true);
                        break;
                    case "show":
                        _out.Write(Show());
                        break;
                    case "quit":
                        // quit is the only case that returns false; Program stops reading lines
                        // when it sees it.
                        return false;
                    default:
                        throw new ArgumentException("unknown command " + words[0]);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                // Only bad-input exceptions are caught here: ArgumentException for an unknown
                // command or missing object, IndexOutOfRangeException for a missing argument,
                // FormatException for an unparsable number. Each becomes one error line and Run
                // still returns true; any other exception propagates.
                _out.WriteLine("error: " + e.Message);
            }
            return true;
        }

        // An active object by name, by path (a/b/c, or its end) or by the text it shows.
        public static GameObject Find(string name)
        {
            // Two passes over AllObjects, each looking only at active objects and taking the first
            // match. The first matches by name or path ending, the second by a legacy Text's exact
            // text. The leading '/' makes endings match whole segments, so 'b/c' matches 'a/b/c'
            // but not 'ab/c'. TextMeshPro labels are not searched.
            return EngineHost.AllObjects.FirstOrDefault(go => go.activeInHierarchy &&
                       (go.name == name || ("/" + EngineHost.PathOf(go)).EndsWith("/" + name)))
                   ?? EngineHost.AllObjects.FirstOrDefault(go => go.activeInHierarchy && go.GetComponent<Text>()?.text == name)
                   ?? throw new ArgumentException("no active object " + name);
        }

        // Every active text as `path: text` in hierarchy order (ball labels are on the ring line), then the ring.
        public static string Show()
        {
            var screen = new System.Text.StringBuilder();
            // The walk is depth first. GetComponentInParent also checks the object itself, so each
            // ball and everything under it is skipped here and shown on the ring line instead.
            foreach (var go in Hierarchy().Where(go => go.activeInHierarchy && go.GetComponentInParent<BallBehaviour>() == null))
            {
                // The first one found wins: Text, then TMP_Text, then InputField. With none of
                // these, an Image whose sprite has a non-empty name prints as <name>.
                var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<InputField>()?.text;
                var picture = go.GetComponent<Image>()?.sprite;
                text ??= picture != null && picture.name != "" ? "<" + picture.name + ">" : null;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Newlines become a literal \n so every entry stays on one line.
                    screen.AppendLine(EngineHost.PathOf(go) + ": " + text.Replace("\n", "\\n"));
                }
            }
            var ring = UnityEngine.Object.FindObjectOfType<BallSortingController>();
            if (ring != null)
            {
                // Null slots are skipped. A ball whose _glow child is active is wrapped in
                // parentheses.
                screen.AppendLine("ring: " + string.Join(" ", ring.Balls.Where(b => b != null).Select(b =>
                    ((SpriteRenderer)SceneBuilder.Get(b, "_glow")).gameObject.activeSelf ? "(" + Value(b) + ")" : Value(b))));
            }
            // This line is always printed, with '-' when there is no current ball.
            screen.AppendLine("next: " + Value(ThrowingBallBehaviour.CurrentBall));
            var bar = UnityEngine.Object.FindObjectOfType<LevelBarBehaviour>();
            if (bar != null)
            {
                // fillAmount is printed with two decimals and a '.' separator in every locale, for
                // example 0.35.
                screen.AppendLine("bar: " + ((Image)SceneBuilder.Get(bar, "_innerBar")).fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // The arrow is looked up as Thrower/Arrow beside the ring, the names SceneBuilder's
            // level prefab gives it.
            var arrow = ring != null ? ring.transform.parent.Find("Thrower/Arrow") : null;
            if (arrow != null && arrow.gameObject.activeInHierarchy)
            {
                // This is the angle of the arrow's backward direction on the ground plane: forward
                // (0,0,-1) gives 0 and (-1,0,0) gives 90. Negative angles get 360 added, so -90
                // prints 270, and an angle just under zero rounds to 360.
                var aim = (float)(Math.Atan2(-arrow.forward.x, -arrow.forward.z) * 180 / Math.PI);
                screen.AppendLine("aim: " + Mathf.RoundToInt(aim < 0 ? aim + 360 : aim));
            }
            var carousel = UnityEngine.Object.FindObjectOfType<Game.Scripts.UI.Slider.NewCarouselSlider>();
            if (carousel != null)
            {
                // The page the carousel is at (its scroll position: 0 left … 1 right) and the highlighted tab.
                var tabs = (Game.Scripts.Utility.Interpolation.InterpolationAnimator[])SceneBuilder.Get(SceneBuilder.Get(carousel, "_bottomTabButtonsElement"), "_buttons");
                // The page is the first of _pages that IsActivePage accepts.
                screen.AppendLine("page: " + ((List<RectTransform>)SceneBuilder.Get(carousel, "_pages")).First(carousel.IsActivePage).name + " " +
                    ((ScrollRect)SceneBuilder.Get(carousel, "_scroller")).horizontalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture) +
                    " tab: " + string.Join(" ", tabs.Where(t => t.T > 0.5f).Select(t => t.name)));
            }
            var multiplyPopup = UnityEngine.Object.FindObjectOfType<MultiplyPopup>();
            if (multiplyPopup != null)
            {
                // DeltaAngle(0, z) folds the 0..360 euler angle into -180..180, so a rotation of
                // 350 prints -10.
                screen.AppendLine("gauge: " + Mathf.RoundToInt(Mathf.DeltaAngle(0, ((RectTransform)SceneBuilder.Get(multiplyPopup, "_gauge")).eulerAngles.z)));
            }
            // Marks keep _marks' order and appear once each, even when several active objects
            // share a name. Danger is appended when any thorns report _isInDanger.
            var marks = _marks.Where(m => EngineHost.AllObjects.Any(go => go.name == m && go.activeInHierarchy)).ToList();
            if (UnityEngine.Object.FindObjectsOfType<ThornsBehaviour>().Any(t => (bool)SceneBuilder.Get(t, "_isInDanger")))
            {
                marks.Add("Danger");
            }
            // With nothing marked, the marks line is left out.
            if (marks.Count > 0)
            {
                screen.AppendLine("marks: " + string.Join(" ", marks));
            }
            return screen.ToString();
        }

        private static string Value(BallBehaviour ball)
        {
            if (ball == null)
            {
                return "-";
            }
            // Bomb and rainbow balls print their kind; every other type prints its ValueString.
            return ball.ballType == EBallType.Bomb ? "bomb" : ball.ballType == EBallType.Rainbow ? "rainbow" : ball.ValueString;
        }

        private static IEnumerable<GameObject> Hierarchy()
        {
            // Pre-order walk: the node first, then each child's subtree in child-index order.
            IEnumerable<GameObject> Walk(Transform t) =>
                new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Walk(t.GetChild(i))));
            // Roots are the objects with no parent, in AllObjects order.
            return EngineHost.AllObjects.Where(go => go.transform.parent == null).SelectMany(go => Walk(go.transform));
        }

        /// <summary>
        /// The invariant culture takes '.' as the decimal point, so '0,5' throws FormatException,
        /// which Run reports.
        /// </summary>
        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// Reads the numbers at words[at] and words[at + 1]; a missing one throws
        /// IndexOutOfRangeException, which Run reports.
        /// </summary>
        private static Vector2 Point(string[] words, int at = 1) => new Vector2(Number(words[at]), Number(words[at + 1]));
    }
}
