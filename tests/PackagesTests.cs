// The studio packages that the game does not use, package by package, then more rules they rest on. The scenes
// are built by examples/Packages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranolio.Plugins.DraneVel;
using Dranolio.Plugins.DraneVel.Models;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.Utility;
using Fentator.FloatingPoint;
using RalriNex.Extensions;
using RalriNex.Packages.AI;
using RalriNex.Packages.AI.Enums;
using RalriNex.Packages.AI.Logics.Conditions;
using RalriNex.Packages.GizmosHelper;
using RalriNex.Packages.InGameProfile.Enums;
using RalriNex.Packages.PanObjectPool;
using RalriNex.Packages.ParticlePooling;
using RalriNex.Packages.SimpleNav;
using RalriNex.Packages.TexturePainter.Extensions;
using RalriNex.Packages.Voxel.Scripts.Models;
using RalriNex.Utility;
using RalriNex.Views.Elements;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Packages.Program;

namespace Game.Tests
{
    /// <summary>
    /// Exercises the studio packages one behaviour at a time: each test builds a small scene with
    /// static helpers such as Scene, Crate, Brain and Asset, drives it through component calls or
    /// simulated taps, and advances simulated time with Run before asserting on state or recorded
    /// events. The constructor resets EngineHost, points its data path at a fresh temporary folder
    /// and seeds UnityEngine.Random, so random draws repeat from run to run. Dispose resets the
    /// host again and deletes that folder. A static counter gives each instance an id, and
    /// Behaviour puts it in front of type names so the static, type-keyed behaviour pools never
    /// share entries between tests.
    /// </summary>
    public class PackagesTests : IDisposable
    {
        /// <summary>
        /// Incremented by every instance's field initializer and never reset, so each test instance
        /// in the process gets a new number.
        /// </summary>
        private static int _run;
        /// <summary>
        /// The Guid in "N" format is 32 hex digits without dashes, so no two instances share a data
        /// folder.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "packages-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The first instance gets "T1", the next "T2"; Behaviour and the hand-built Chase model in
        /// the lock test both use this prefix.
        /// </summary>
        private readonly string _id = "T" + ++_run;

        public PackagesTests()
        {
            // Reset runs before DataPath is set, so whatever an earlier test left in the host is
            // cleared before this test's folder is assigned.
            EngineHost.Reset();
            EngineHost.DataPath = _data;
            // A fixed seed makes code that draws from UnityEngine.Random give the same sequence
            // every run, which keeps range checks such as the dice count stable.
            UnityEngine.Random.InitState(7);
        }

        public void Dispose()
        {
            // The host is reset again before the folder goes, so no scene object of this test is
            // still around when the next one starts.
            EngineHost.Reset();
            // The folder exists only if something wrote to it, and Directory.Delete throws on a
            // missing path.
            if (Directory.Exists(_data))
            {
                // Passing true removes the folder's contents as well; a non-empty folder would
                // otherwise make the call throw.
                Directory.Delete(_data, true);
            }
        }

        #region UI behaviours

        [Fact]
        public void ButtonElementClicksUnlessThePressLeavesOrItIsNotInteractable()
        {
            var button = Scene(() => ScaledButton(null));
            var clicks = 0;
            button.Clicked += () => clicks++;
            var pointer = new PointerEventData(null);

            // The first tap is a full press and release over the button, which counts as one
            // click.
            EventSystem.Tap(button.gameObject);
            // Press, then exit, then release: the release no longer happens over the button, so
            // this sequence adds no click.
            button.OnPointerDown(pointer);
            button.OnPointerExit(pointer);
            button.OnPointerUp(pointer);
            // Once the button is no longer interactable the second tap adds nothing, so the total
            // stays at one.
            button.SetInteractable(false);
            EventSystem.Tap(button.gameObject);

            Assert.Equal(1, clicks);
            Assert.False(button.IsInteractable);
        }

        [Fact]
        public void UIElementHidesAfterItsActivationAnimationAndShowsAgain()
        {
            var button = Scene(() => ScaledButton(null));
            var changes = new List<bool>();
            button.ActiveStateChanged += changes.Add;

            // Hiding is animated. At 0.1 s the element is still active but already rejects input,
            // and by 0.4 s in total it reports inactive.
            button.SetActive(false);
            Run(0.1f);
            Assert.True(button.IsActive);
            Assert.False(button.IsInteractable);
            Run(0.3f);
            Assert.False(button.IsActive);
            // Showing again runs the animation back to full scale (x = 1) and restores
            // interaction.
            button.SetActive(true);
            Run(0.4f);

            // One event per completed change is expected: false for the hide, then true for the
            // show.
            Assert.Equal(new[] { false, true }, changes);
            Assert.Equal(1f, button.ContainerRect.localScale.x, 3);
            Assert.True(button.IsInteractable);
        }

        #endregion

        #region AI

        // Behaviour types are named per test: the behaviour pools are static, keyed by type.
        private WalkModel Behaviour(string type, int priority, float lockSeconds, bool ignorePriorityAtEnd) =>
            Walking(_id + type, priority, lockSeconds, ignorePriorityAtEnd);

        [Fact]
        public void AIBrainTakesTheLogicWhoseConditionsHoldOnceTheLockEnds()
        {
            var idle = Behaviour("Idle", 0, 0.5f, false);
            var chase = Behaviour("Chase", 1, 5f, false);
            var flee = Behaviour("Flee", 2, 5f, false);
            // The flee logic's dice has a rate of 0, so it never passes. The chase logic's True
            // condition always passes.
            var brain = Brain(idle, new[] { Logic(flee, Asset<Dice>(("rate", 0f))), Logic(chase, Asset<True>()) }, chase, new AILogic[0]);

            brain.Enable();
            // At 0.4 s idle's 0.5 s lock is still running, so no logic may replace it.
            Run(0.4f);
            Assert.Equal(idle.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            // By 0.6 s the lock is over. Flee has the higher priority but its dice fails, so chase
            // takes over.
            Run(0.2f);
            Assert.Equal(chase.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            Run(1f);
            Assert.InRange(brain.GetComponent<Walker>().Travelled, 1.9f, 2.3f);
        }

        [Fact]
        public void DiceConditionPassesAtItsRate()
        {
            var always = Asset<Dice>(("rate", 1f));
            var never = Asset<Dice>(("rate", 0f));
            var half = Asset<Dice>(("rate", 0.5f));

            // Rates 1 and 0 are rolled 50 times each, so a rate that is only nearly certain would
            // show up. The null arguments show that Dice needs no brain or behaviour to decide.
            Assert.All(Enumerable.Range(0, 50), i => Assert.True(always.CheckCondition(null, null)));
            Assert.All(Enumerable.Range(0, 50), i => Assert.False(never.CheckCondition(null, null)));
            // Rate 0.5 over 1000 rolls should give about 500 passes. The 400–600 window is wide,
            // and the fixed seed makes the count repeatable.
            Assert.InRange(Enumerable.Range(0, 1000).Count(i => half.CheckCondition(null, null)), 400, 600);
        }

        [Fact]
        public void LockKeepsALowerPriorityLogicOutUntilItEndsWithIgnorePriority()
        {
            var chase = Behaviour("Chase", 1, 1f, true);
            var idle = Behaviour("Idle", 0, 5f, false);
            var brain = Brain(chase, new[] { Logic(idle, Asset<True>()) }, idle, new AILogic[0]);

            brain.Enable();
            // At 0.9 s chase's one-second lock still keeps the lower-priority idle out.
            Run(0.9f);
            Assert.Equal(chase.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            // Past one second the lock ends. Because chase has ignorePriorityAtEnd set, idle takes
            // over even though its priority is lower.
            Run(0.2f);
            Assert.Equal(idle.BehaviourType, brain.CurrentBehaviour.BehaviourType);
        }

        #endregion

        #region Voxel

        [Fact]
        public void VoxelVolumeBuildsItsCubesAndTheExploderScattersThem()
        {
            var (volume, exploder, ball, _) = Crate();
            var material = new Material((Shader)null);
            volume.Initialize(new VoxelVolumeModel
            {
                LocalPosition = Vector3.up,
                Cubes = new[] { new CubeModel { LocalPosition = -Vector3.right, Size = Vector3.one * 0.5f, Material = material },
                    new CubeModel { LocalPosition = Vector3.right, Size = Vector3.one * 0.5f, Material = material } }
            });
            // The cubes, and so their rigidbodies, exist only after Initialize has built them from
            // the model. The exploder is then handed those same bodies.
            var bodies = volume.Cubes.Select(c => c.GetComponent<Rigidbody>()).ToArray();
            exploder.Initialize(bodies);
            // The exploder holds every body kinematic until the explosion.
            Assert.All(bodies, b => Assert.True(b.isKinematic));

            // The explosion is centred on the volume, so the cube at local -right should be pushed
            // left and the cube at local +right pushed right.
            exploder.Explode(volume.transform.position, ball);

            // (-1, 1, 0) is the volume's up offset plus the first cube's -right offset.
            Assert.Equal(new Vector3(-1, 1, 0), volume.Cubes[0].transform.position);
            Assert.Equal(Vector3.one * 0.5f, volume.Cubes[1].transform.localScale);
            Assert.True(bodies[0].velocity.x < 0 && bodies[1].velocity.x > 0);
            Assert.All(bodies, b => Assert.False(b.isKinematic));
        }

        [Fact]
        public void SeparatorFreesEveryCubeOnceUntilReEnabled()
        {
            var wall = Crate().Wall;
            var bricks = wall.GetComponentsInChildren<Rigidbody>();

            // The first call frees every brick.
            wall.OpenPhysics();
            Assert.All(bricks, b => Assert.False(b.isKinematic));
            // One brick is frozen again by hand. The second call leaves it frozen, showing the
            // separator acts only once.
            bricks[0].isKinematic = true;
            wall.OpenPhysics();
            Assert.True(bricks[0].isKinematic);
            // Turning the wall's object off and on re-arms it, so the next call frees the brick
            // again.
            wall.gameObject.SetActive(false);
            wall.gameObject.SetActive(true);
            wall.OpenPhysics();
            Assert.False(bricks[0].isKinematic);
        }

        #endregion

        #region Texture painting

        // A brush of one pixel on a 6x6 card.
        private static ScratchCard PixelCard(Func<int, Color32> cover) =>
            Card(Filled(6, cover), Filled(6, i => new Color32(255, 0, 0, 255)), 0);

        [Fact]
        public void PaintingBuildsTheFinalTextureAndAProgressMaskCountingTheCoversOpaquePixels()
        {
            // Pixels 0–17, the first three rows of six, are opaque. The other 18 are transparent.
            var card = PixelCard(i => new Color32(90, 90, 90, (byte)(i < 18 ? 255 : 0)));

            // The renderer shows a separate texture that starts with the same pixels as the
            // initial one.
            Assert.Same(card.FinalTexture, card.Renderer.material.mainTexture);
            Assert.NotSame(card.InitialTexture, card.FinalTexture);
            Assert.Equal(card.InitialTexture.GetPixels32(), card.FinalTexture.GetPixels32());
            // A 6x6 cover yields a 2x2 mask here, so each mask pixel stands for a 3x3 block.
            Assert.Equal((2, 2), (card.ProgressTexture.width, card.ProgressTexture.height));
            // In GetPixels32's bottom-up row order, the lower two blocks fall inside the 18 opaque
            // pixels and the upper two outside them.
            Assert.Equal(new byte[] { 255, 255, 0, 0 }, card.ProgressTexture.GetPixels32().Select(c => c.a));
            // SceneBuilder.Get reads the count by member name. It equals the two opaque mask
            // pixels.
            Assert.Equal(2, Play.Scene.SceneBuilder.Get(card, "ColoredPixelCount"));
        }

        #endregion

        #region In-game profiles

        [Fact]
        public void BotProfileGetsANationsNameItsFlagAndAColour()
        {
            // Each space-separated group is a nation followed by its names, split by '|'. Red is
            // the only colour.
            var picker = Scene(() => Picker("Japan|Haruto|Yui Spain|Hugo", Color.red));

            var name = picker.GetName(Nationality.Japan);

            Assert.Contains(name, new[] { "Haruto", "Yui" });
            // Japan gets its own flag entry. Spain's request comes back as the global flag.
            Assert.Same(picker.Flags.Flags[Nationality.Japan], picker.GetFlag(Nationality.Japan));
            Assert.Same(picker.Flags.Global, picker.GetFlag(Nationality.Spain));
            Assert.Equal(Color.red, picker.GetColor());
        }

        [Fact]
        public void BotNamesAndColoursDoNotRepeatUntilTheListsRunOut()
        {
            var picker = Scene(() => Picker("Japan|Haruto|Yui Spain|Hugo|Lucia", Color.red, Color.green, Color.black));

            var names = Enumerable.Range(0, 4).Select(i => picker.GetName()).ToList();
            var colours = Enumerable.Range(0, 3).Select(i => picker.GetColor()).ToList();

            // Four draws use all four names once and three draws use all three colours. The next
            // draw of each must then repeat one, because the lists start over.
            Assert.Equal(4, names.Distinct().Count());
            Assert.Equal(3, colours.Distinct().Count());
            Assert.Contains(picker.GetName(), names);
            Assert.Contains(picker.GetColor(), colours);
        }

        #endregion

        #region Pools

        [Fact]
        public void PoolReusesRecycledObjectsAndParticlesReturnWhenStopped()
        {
            var (star, spark, field) = Pool();

            var first = star.Spawn(field);
            // After Recycle, the next Spawn hands back the same object instead of making a new
            // one.
            first.Recycle();
            Assert.Same(first, star.Spawn(field));
            var played = spark.Play(Vector3.one);
            Assert.True(played.isPlaying);
            Assert.Equal(Vector3.one, played.transform.position);
            // After 0.6 s the effect has stopped and its object is deactivated. That returns it to
            // the pool, so the next Play reuses it.
            Run(0.6f);
            Assert.False(played.gameObject.activeSelf);
            Assert.Same(played, spark.Play(Vector3.zero));
        }

        #endregion

        #region Text animator

        [Fact]
        public void QueuedTotalShowsTheSumOnceAddsStop()
        {
            var (totals, text, _) = Totals();

            totals.Add(5);
            Run(0.3f);
            // This add comes inside the waiting time, so it joins the queued total instead of 5
            // being shown on its own.
            totals.Add(3);
            Run(0.4f);
            // 0.4 s after the last add nothing is shown yet. At 0.6 s after it the sum 5 + 3
            // appears.
            Assert.Equal("", text.text);
            Run(0.2f);
            Assert.Equal("+8", text.text);
            totals.Add(2);
            Run(0.6f);
            // The total starts afresh once shown, so the next add shows +2 and not +10.
            Assert.Equal("+2", text.text);
        }

        #endregion

        #region Simple panels

        [Fact]
        public void PanelOpensAndClosesWithItsStaticEvents()
        {
            Scene(() => Ui("Shop").AddComponent<ShopPanel>());
            var events = new List<string>();
            Action<Panel<ShopPanel>> opened = p => events.Add("opened"), closed = p => events.Add("closed");
            ShopPanel.Opened += opened;
            ShopPanel.Closed += closed;

            // Close deactivates the panel and raises the static Closed event. Open reverses both.
            ShopPanel.Instance.Close();
            var active = ShopPanel.Instance.gameObject.activeSelf;
            ShopPanel.Instance.Open();
            // The handlers come off before the asserts, so these static events keep nothing from
            // this test even if an assert fails.
            ShopPanel.Opened -= opened;
            ShopPanel.Closed -= closed;

            Assert.False(active);
            Assert.True(ShopPanel.Instance.gameObject.activeSelf);
            Assert.Equal(new[] { "closed", "opened" }, events);
        }

        #endregion

        #region Gizmos

        [Fact]
        public void GizmosKeepWhatIsDrawnByKeyUntilRemoved()
        {
            var gizmos = Scene(() => new GameObject("Gizmos").AddComponent<GizmosController>());

            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, Vector3.up));
            // A second line under the key "ray" replaces the first, so together with the sphere
            // two shapes are drawn.
            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, Vector3.right));
            gizmos.DrawSphere(new SphereDebugPack(Color.red, 1f, "spawn"));
            var drawn = EngineHost.DrawGizmos();
            // Removing "spawn" leaves only the ray line in the next draw.
            gizmos.Remove("spawn");

            Assert.Equal(2, drawn.Count);
            Assert.Single(EngineHost.DrawGizmos());
        }

        #endregion

        #region DraneVel stats

        [Fact]
        public void PlayerStatsSurviveARestartAndTempStatsDoNot()
        {
            FillStats();
            Run(15f);
            RestartStats();

            // Each value was set by FillStats and read back after the restart. Together they cover
            // int, long, float, bool, string, DateTime, list and dictionary. 12000000000 is past
            // int.MaxValue (2147483647), so it needs the long path.
            Assert.Equal(10, PlayerStats.Get<int>("Level"));
            Assert.Equal(12000000000L, PlayerStats.Get<long>("Coins"));
            Assert.Equal(0.25f, PlayerStats.Get<float>("Volume"));
            Assert.False(PlayerStats.Get<bool>(StatKeys.Vibration));
            Assert.Equal("Zed", PlayerStats.Get<string>("Nick"));
            Assert.Equal(new DateTime(2024, 5, 1), PlayerStats.Get<DateTime>(StatKeys.InitialLaunchTime));
            Assert.Equal(1, PlayerStats.Get<ObservableList<string>>("Medals").Count);
            Assert.True(PlayerStats.Get<ObservableDict<int, int>>("BestByMode").TryGetValue(1, out var best) && best == 300);
            // TempStats reads 1 for Level after the restart, unlike the 10 that PlayerStats kept.
            Assert.Equal(1, TempStats.Get<int>("Level"));
        }

        #endregion

        #region Fentator

        [Fact]
        public void AnimatorsCountTheShownNumberUpToItsNewValue()
        {
            var (money, text, score) = Counters();
            var animator = new ScientificNumberAnimator(score, 1000);
            var completed = false;

            money.InitializeValue(100);
            money.UpdateValue(300);
            // The callback is recorded so the test can check that the animation reports
            // completion.
            animator.UpdateValue(new ScientificFloat(2f, 6), 0.5f, () => completed = true);
            Run(0.25f);
            // The text uses group separators, hence NumberStyles.Number. At 0.25 s the money count
            // from 100 to 300 should sit near the midpoint, 200.
            var halfway = float.Parse(text.text, System.Globalization.NumberStyles.Number);
            Run(0.3f);

            Assert.InRange(halfway, 190, 210);
            // The expected text is built with "n0" in the current culture, the same way the
            // display formats it.
            Assert.Equal(300.ToString("n0"), text.text);
            // Beautify with 2 as its second argument gives the expected final text for 2 × 10^6.
            Assert.Equal(Fentator.FloatingPoint.Extensions.Beautify(new ScientificFloat(2f, 6), 2), score.text);
            Assert.True(completed);
        }

        [Fact]
        public void AnAnimationChainedFromOnCompleteStopsWhenTheNextOneStarts()
        {
            var (_, _, score) = Counters();
            var animator = new ScientificNumberAnimator(score, 1000);
            // The first animation ends at 0.2 s and its callback starts a one-second count to 3 ×
            // 10^6. That chained count is running when the new request arrives at 0.3 s.
            animator.UpdateValue(2000, 0.2f, () => animator.UpdateValue(new ScientificFloat(3f, 6), 1f));
            Run(0.3f);
            animator.UpdateValue(5000, 0.1f);
            Run(1f);

            // "5k" shows the new request replaced the chained animation. If it had kept running,
            // its 3 × 10^6 value would have been shown last.
            Assert.Equal("5k", score.text);
        }

        #endregion

        #region PanNavigation demo

        [Fact]
        public void DemoViewsOpenAndCloseThroughNav()
        {
            var events = NavScene();

            Nav.Panel.Open("MyPanel");
            Nav.Popup.Register("MyPopup");
            Run(0.5f);
            Nav.Popup.Close();
            Run(0.5f);
            // The async popup shows its loading overlay first. The expected order has the overlay
            // close before the popup opens.
            Nav.Popup.Register(new AsyncPopupParams("MyAsyncPopup", loadingOverlayContentType: "MyOverlay"));
            Run(1f);
            Nav.Popup.Close();
            Run(0.5f);
            Nav.Panel.Close();

            Assert.Equal(new[] { "panel+ MyPanel", "popup+ MyPopup", "popup- MyPopup", "overlay+ MyOverlay", "overlay- MyOverlay",
                "popup+ MyAsyncPopup", "popup- MyAsyncPopup", "panel- MyPanel" }, events);
        }

        #endregion

        #region PublisherVariable

        [Fact]
        public void PublisherVariableTakesASetOnlyFromItsManipulator()
        {
            var health = new PublisherFloat(42, 100);
            var changes = new List<float>();
            health.Changed += changes.Add;

            // 7 is not the manipulator id given at construction (42), so this set is ignored and
            // raises no Changed.
            health.Set(50, 7);
            health.Set(75, 42);

            Assert.Equal(new[] { 75f }, changes);
            Assert.Equal(75f, (float)health);
        }

        #endregion

        #region More rules across the packages

        [Fact]
        public void ListAndTagHelpersKeepSourceIndicesSpansAndEachObjectOnce()
        {
            var source = new List<int> { 10, 11, 12, 13, 14 };
            var crate = Scene(() => new GameObject("Crate") { tag = "Loot" });
            new GameObject("Lid") { tag = "Loot" }.transform.SetParent(crate.transform);

            // Every returned pair's index must point at its own value in the source list.
            Assert.All(source.GetIndexedRandomElements(5), p => Assert.Equal(source[p.index], p.value));
            // Subset(1, 2) takes two items starting at index 1.
            Assert.Equal(new[] { 11, 12 }, source.Subset(1, 2));
            // The crate and its child lid both carry the tag. Each is counted once, giving 2.
            Assert.Equal(2, GameObjectExtensions.FindObjectsWithTag("Loot", crate).Count);
        }

        [Fact]
        public void LockHoldsLogicsThatAreNoExceptionAndARejectedBehaviourGoesBackToThePool()
        {
            var idle = Behaviour("Idle", 0, 1f, false);
            var chase = Walking(_id + "Chase", 1, 5f, false, AIBehaviourOverrideType.DoNotOverride);
            // Only "Flee" is listed as an exception to idle's lock. Chase is not listed, so it
            // must wait out the full second.
            idle.Lock.LockExceptionLogics.Add("Flee", 0f);
            var brain = Brain(idle, new[] { Logic(chase, Asset<True>()) }, chase, new AILogic[0]);

            brain.Enable();
            Run(0.5f);
            Assert.Equal(idle.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            // By 1.1 s chase is current. A second chase instance is then handed in, but chase is
            // built with DoNotOverride, so the brain rejects it and the rejected instance is
            // recycled.
            Run(0.6f);
            var again = chase.GetBehaviour();
            var recycled = false;
            again.Recycled += b => recycled = true;
            brain.SetBehaviour(again);

            Assert.Equal(chase.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            Assert.True(recycled);
        }

        [Fact]
        public void DiceKeepsItsRateInACopyOfTheAsset()
        {
            // Rate 1 always passes, so a true result shows the copy kept its rate.
            Assert.True(UnityEngine.Object.Instantiate(Asset<Dice>(("rate", 1f))).CheckCondition(null, null));
        }

        [Fact]
        public void TextureHelpersRenderThroughTheirMaterialsAndRestoreTheActiveTarget()
        {
            var red = Filled(2, i => new Color32(255, 0, 0, 255));
            var output = new Texture2D(2, 2);
            var screen = new RenderTexture(4, 4, 0);
            // A render target is made active first. Each helper may switch targets while it
            // renders, but it must leave this one active.
            RenderTexture.active = screen;

            TextureExtensions.Combine(red, Filled(2, i => new Color32(0, 255, 0, 255)), output);
            TextureExtensions.Reverse(red, output);
            TextureExtensions.RevealPaint(new Vector2(0.5f, 0.5f), red, Filled(1, i => new Color32(0, 0, 0, 255)), new RenderTexture(4, 4, 0));

            Assert.Same(screen, RenderTexture.active);
            // Cleared so the next test does not start with this render texture active.
            RenderTexture.active = null;
        }

        [Fact]
        public void ShadowedButtonComesBackUpOnRelease()
        {
            var button = Scene(() => ShadowButton(null));

            // A tap is a press and a release. Afterwards the animation must be back at Idle and
            // the image at its resting offset of zero.
            EventSystem.Tap(button.gameObject);

            Assert.Equal(ShadowedButtonClickAnimationBehaviour.ButtonAnimationState.Idle, button.GetComponent<ShadowedButtonClickAnimationBehaviour>().State);
            Assert.Equal(Vector2.zero, button.GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition);
        }

        [Fact]
        public void BotNamesOfChosenNationsStartOverOnceAllAreUsed()
        {
            var picker = Scene(() => Picker("Japan|Haruto|Yui Spain|Hugo", Color.red));

            // Three draws from Japan and Spain use all three names. A fourth draw must reuse one.
            var names = Enumerable.Range(0, 3).Select(i => picker.GetName(Nationality.Japan, Nationality.Spain)).ToList();

            Assert.Equal(3, names.Distinct().Count());
            Assert.Contains(picker.GetName(Nationality.Japan, Nationality.Spain), names);
        }

        #endregion
    }
}
