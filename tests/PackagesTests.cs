// Issue 11: the studio packages that the game does not use, one test a job, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dranolio.Plugins.DraneVel;
using Dranolio.Plugins.DraneVel.Models;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Demo;
using Dranolio.Plugins.PanNavigation.Models;
using Fentator.FloatingPoint;
using Fentator.Views;
using RalriNex.Behaviours.UI.BuiltIns;
using RalriNex.Packages.AI;
using RalriNex.Packages.AI.Enums;
using RalriNex.Packages.AI.Interfaces;
using RalriNex.Packages.AI.Logics;
using RalriNex.Packages.AI.Logics.Conditions;
using RalriNex.Packages.GizmosHelper;
using RalriNex.Packages.InGameProfile.Controllers;
using RalriNex.Packages.InGameProfile.Enums;
using RalriNex.Packages.InGameProfile.Models;
using RalriNex.Packages.PanObjectPool;
using RalriNex.Packages.ParticlePooling;
using RalriNex.Packages.SimpleNav;
using RalriNex.Packages.TextAnimator;
using RalriNex.Packages.TexturePainter.Behaviours;
using RalriNex.Packages.Voxel.Scripts.Behaviours;
using RalriNex.Packages.Voxel.Scripts.Models;
using RalriNex.Packages.VoxelSeperator.Behaviours;
using RalriNex.Utility;
using RalriNex.Views.Elements;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PackagesTests : IDisposable
    {
        private static int _run;
        private readonly string _data = Path.Combine(Path.GetTempPath(), "packages-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string _id = "T" + ++_run;

        public PackagesTests()
        {
            EngineHost.Reset();
            EngineHost.DataPath = _data;
            UnityEngine.Random.InitState(7);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(_data))
            {
                Directory.Delete(_data, true);
            }
        }

        #region Scene helpers

        private static void Run(float seconds) => EngineHost.Run(seconds, false);

        private static GameObject Ui(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        private static T Set<T>(T target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // A ScriptableObject as Unity loads an asset: serialized fields first, then OnEnable.
        private static T Asset<T>(params (string Field, object Value)[] fields) where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            foreach (var (field, value) in fields)
            {
                Set(asset, field, value);
            }
            for (var t = typeof(T); t != typeof(ScriptableObject); t = t.BaseType)
            {
                var onEnable = t.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (onEnable != null)
                {
                    onEnable.Invoke(asset, null);
                    break;
                }
            }
            return asset;
        }

        #endregion

        #region 1 UI behaviours

        private static ButtonElement Button(bool scaleActivation)
        {
            ButtonElement button = null;
            EngineHost.LoadScene(() =>
            {
                var go = Ui("Button");
                go.AddComponent<Image>();
                var content = Ui("Content", go.transform);
                button = go.AddComponent<ButtonElement>();
                Set(button, "_container", content);
                Set(button, "_containerRect", content.transform);
                if (scaleActivation)
                {
                    go.AddComponent<ButtonActivationScaleAnimationBehaviour>();
                }
            });
            return button;
        }

        [Fact]
        public void ButtonElementClicksUnlessThePressLeavesOrItIsNotInteractable()
        {
            var button = Button(false);
            var clicks = 0;
            button.Clicked += () => clicks++;
            var pointer = new PointerEventData(null);

            EventSystem.Tap(button.gameObject);
            button.OnPointerDown(pointer);
            button.OnPointerExit(pointer);
            button.OnPointerUp(pointer);
            button.SetInteractable(false);
            EventSystem.Tap(button.gameObject);

            Assert.Equal(1, clicks);
            Assert.False(button.IsInteractable);
        }

        [Fact]
        public void UIElementHidesAfterItsActivationAnimationAndShowsAgain()
        {
            var button = Button(true);
            var changes = new List<bool>();
            button.ActiveStateChanged += changes.Add;

            button.SetActive(false);
            Run(0.1f);
            Assert.True(button.IsActive);
            Assert.False(button.IsInteractable);
            Run(0.3f);
            Assert.False(button.IsActive);
            button.SetActive(true);
            Run(0.4f);

            Assert.Equal(new[] { false, true }, changes);
            Assert.Equal(1f, button.ContainerRect.localScale.x, 3);
            Assert.True(button.IsInteractable);
        }

        #endregion

        #region 2 AI

        private class Walker : MonoBehaviour, IAIAgent
        {
            public float Travelled;
        }

        private class WalkModel : AIBehaviourModel
        {
            protected override IAIBehaviour GetInstance() => new Walk(this);
        }

        private class Walk : AIBehaviour<WalkModel>
        {
            public Walker Walker;

            public Walk(WalkModel data) : base(data)
            {
            }

            public override void Initialize(IAIAgent character) => Walker = (Walker)character;
        }

        private class WalkState : AIStateBehaviour<Walk, WalkModel>
        {
            protected override void RunBehaviour() =>
                Behaviour.Walker.Travelled += AIController.Instance.Parameters[Behaviour.BehaviourType]() * Time.deltaTime;
        }

        private class WalkStateModel : AIStateModel
        {
            public override IAiState GetState() => new WalkState();
        }

        // Behaviour types are named per test: the behaviour pools are static, keyed by type.
        private WalkModel Behaviour(string type, int priority, float lockSeconds, bool ignorePriorityAtEnd)
        {
            var locker = new AILocker { LockDuration = lockSeconds };
            Set(locker, "_useTimeLock", true);
            Set(locker, "_ignorePriorityOnLockTimeEnd", ignorePriorityAtEnd);
            Set(locker, "_lockExceptionLogics", new AILocker.LockExceptionDictionary());
            return Asset<WalkModel>(("_behaviourType", _id + type), ("_priority", priority), ("_lock", locker),
                ("_overrideType", AIBehaviourOverrideType.PriorityCheck));
        }

        private static AILogic Logic(WalkModel variant, AICondition condition) =>
            Asset<AILogic>(("_aiStateType", variant.BehaviourType), ("_priority", variant.Priority),
                ("BehaviourVariants", new List<AIBehaviourModel> { variant }), ("Conditions", new List<AICondition> { condition }));

        private AIBrain Brain(WalkModel first, AILogic[] firstLogics, WalkModel second, AILogic[] secondLogics)
        {
            AIBrain brain = null;
            EngineHost.LoadScene(() =>
            {
                new GameObject("AI").AddComponent<AIController>();
                var bot = new GameObject("Bot");
                brain = bot.AddComponent<AIBrain>();
                Set(brain, "_initialState", first.BehaviourType);
                Set(brain, "_agent", bot.AddComponent<Walker>());
                Set(brain, "_stateData", new AIBrain.StateDictionary
                {
                    { first.BehaviourType, Asset<WalkStateModel>(("DefaultState", first), ("Logics", firstLogics)) },
                    { second.BehaviourType, Asset<WalkStateModel>(("DefaultState", second), ("Logics", secondLogics)) }
                });
            });
            AIController.Instance.Parameters[first.BehaviourType] = () => 0f;
            AIController.Instance.Parameters[second.BehaviourType] = () => 2f;
            return brain;
        }

        [Fact]
        public void AIBrainTakesTheLogicWhoseConditionsHoldOnceTheLockEnds()
        {
            var idle = Behaviour("Idle", 0, 0.5f, false);
            var chase = Behaviour("Chase", 1, 5f, false);
            var flee = Behaviour("Flee", 2, 5f, false);
            var brain = Brain(idle, new[] { Logic(flee, Asset<Dice>(("rate", 0f))), Logic(chase, Asset<True>()) }, chase, new AILogic[0]);

            brain.Enable();
            Run(0.4f);
            Assert.Equal(idle.BehaviourType, brain.CurrentBehaviour.BehaviourType);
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

            Assert.All(Enumerable.Range(0, 50), i => Assert.True(always.CheckCondition(null, null)));
            Assert.All(Enumerable.Range(0, 50), i => Assert.False(never.CheckCondition(null, null)));
            Assert.InRange(Enumerable.Range(0, 1000).Count(i => half.CheckCondition(null, null)), 400, 600);
        }

        [Fact]
        public void LockKeepsALowerPriorityLogicOutUntilItEndsWithIgnorePriority()
        {
            var chase = Behaviour("Chase", 1, 1f, true);
            var idle = Behaviour("Idle", 0, 5f, false);
            var brain = Brain(chase, new[] { Logic(idle, Asset<True>()) }, idle, new AILogic[0]);

            brain.Enable();
            Run(0.9f);
            Assert.Equal(chase.BehaviourType, brain.CurrentBehaviour.BehaviourType);
            Run(0.2f);
            Assert.Equal(idle.BehaviourType, brain.CurrentBehaviour.BehaviourType);
        }

        #endregion

        #region 3 Voxel

        [Fact]
        public void VoxelVolumeBuildsItsCubesAndTheExploderScattersThem()
        {
            VoxelVolumeBehaviour volume = null;
            RigidbodyExploder exploder = null;
            EngineHost.LoadScene(() =>
            {
                volume = new GameObject("Crate").AddComponent<VoxelVolumeBehaviour>();
                exploder = volume.gameObject.AddComponent<RigidbodyExploder>();
                Set(exploder, "explosionForce", 10f);
                Set(exploder, "explosionRadius", 5f);
            });
            var material = new Material((Shader)null);
            volume.Initialize(new VoxelVolumeModel
            {
                LocalPosition = Vector3.up,
                Cubes = new[] { new CubeModel { LocalPosition = -Vector3.right, Size = Vector3.one * 0.5f, Material = material },
                    new CubeModel { LocalPosition = Vector3.right, Size = Vector3.one * 0.5f, Material = material } }
            });
            var bodies = volume.Cubes.Select(c => c.GetComponent<Rigidbody>()).ToArray();
            exploder.Initialize(bodies);
            Assert.All(bodies, b => Assert.True(b.isKinematic));

            exploder.Explode(volume.transform.position, new GameObject("Ball").AddComponent<Rigidbody>());

            Assert.Equal(new Vector3(-1, 1, 0), volume.Cubes[0].transform.position);
            Assert.Equal(Vector3.one * 0.5f, volume.Cubes[1].transform.localScale);
            Assert.True(bodies[0].velocity.x < 0 && bodies[1].velocity.x > 0);
            Assert.All(bodies, b => Assert.False(b.isKinematic));
        }

        [Fact]
        public void SeparatorFreesEveryCubeOnceUntilReEnabled()
        {
            VolumeBehaviour wall = null;
            EngineHost.LoadScene(() =>
            {
                wall = new GameObject("Wall").AddComponent<VolumeBehaviour>();
                for (var i = 0; i < 3; i++)
                {
                    var brick = new GameObject("Brick").AddComponent<Rigidbody>();
                    brick.isKinematic = true;
                    brick.transform.SetParent(wall.transform);
                }
            });
            var bricks = wall.GetComponentsInChildren<Rigidbody>();

            wall.OpenPhysics();
            Assert.All(bricks, b => Assert.False(b.isKinematic));
            bricks[0].isKinematic = true;
            wall.OpenPhysics();
            Assert.True(bricks[0].isKinematic);
            wall.gameObject.SetActive(false);
            wall.gameObject.SetActive(true);
            wall.OpenPhysics();
            Assert.False(bricks[0].isKinematic);
        }

        #endregion

        #region 4 Texture painting

        // Reveals the picture under the brush; the painted share is the cleared part of the progress mask.
        private class ScratchCard : PaintBaseBehaviour
        {
            public Texture2D Picture;
            private int _cleared;

            public override void Paint(Vector2 uv)
            {
                int x = (int)(uv.x * FinalTexture.width), y = (int)(uv.y * FinalTexture.height);
                FinalPixels[y * FinalTextureWidth + x] = Picture.GetPixels32()[y * FinalTextureWidth + x];
                var p = y / ProgressCompression * ProgressTextureWidth + x / ProgressCompression;
                if (ProgressPixels[p].a > 0)
                {
                    ProgressPixels[p] = Clear;
                    _cleared++;
                }
                FinalTexture.SetPixels32(FinalPixels);
                _progress = _cleared / (float)ColoredPixelCount;
            }

            public override void FillTexture()
            {
            }
        }

        private static Texture2D Texture(int size, Func<int, Color32> pixel)
        {
            var texture = new Texture2D(size, size);
            texture.SetPixels32(Enumerable.Range(0, size * size).Select(pixel).ToArray());
            return texture;
        }

        private static ScratchCard Card(Texture2D cover)
        {
            ScratchCard card = null;
            EngineHost.LoadScene(() =>
            {
                var renderer = new GameObject("Card").AddComponent<MeshRenderer>();
                renderer.material = new Material((Shader)null) { mainTexture = cover };
                card = renderer.gameObject.AddComponent<ScratchCard>();
                card.Renderer = renderer;
                card.Picture = Texture(6, i => new Color32(255, 0, 0, 255));
                Set(card, "DrawProgress", true);
            });
            card.SetMainTexture();
            card.SetProgressTexture();
            return card;
        }

        [Fact]
        public void PaintingRevealsThePictureAndReportsThePaintedShare()
        {
            var card = Card(Texture(6, i => new Color32(90, 90, 90, 255)));

            card.Paint(new Vector2(0.1f, 0.1f));

            Assert.Same(card.FinalTexture, card.Renderer.material.mainTexture);
            Assert.Equal(1, card.FinalTexture.GetPixels32().Count(c => c.r == 255));
            Assert.Equal(0.25f, card.Progress);
        }

        [Fact]
        public void PaintedShareCountsOnlyTheCoversOpaquePixels()
        {
            var card = Card(Texture(6, i => new Color32(90, 90, 90, (byte)(i < 18 ? 255 : 0))));

            card.Paint(new Vector2(0.1f, 0.1f));
            card.Paint(new Vector2(0.9f, 0.1f));
            card.Paint(new Vector2(0.9f, 0.9f));

            Assert.Equal(1f, card.Progress);
        }

        #endregion

        #region 5 In-game profiles

        private static ProfilePickerController Picker(string names, params Color[] colours)
        {
            ProfilePickerController picker = null;
            EngineHost.LoadScene(() =>
            {
                picker = new GameObject("Profiles").AddComponent<ProfilePickerController>();
                Set(picker, "_botNameDatabaseText", new TextAsset(names));
                Set(picker, "_colorDatabase", new ColorStorage { Colors = colours.ToList() });
                picker.Flags = new FlagDictionary { Global = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
                picker.Flags.Flags.Add(Nationality.Japan, Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
            });
            return picker;
        }

        [Fact]
        public void BotProfileGetsANationsNameItsFlagAndAColour()
        {
            var picker = Picker("Japan\n2\nHaruto\nYui\nSpain\n1\nHugo", Color.red);

            var name = picker.GetName(Nationality.Japan);

            Assert.Contains(name, new[] { "Haruto", "Yui" });
            Assert.Same(picker.Flags.Flags[Nationality.Japan], picker.GetFlag(Nationality.Japan));
            Assert.Same(picker.Flags.Global, picker.GetFlag(Nationality.Spain));
            Assert.Equal(Color.red, picker.GetColor());
        }

        [Fact]
        public void BotNamesAndColoursDoNotRepeatUntilTheListsRunOut()
        {
            var picker = Picker("Japan\n2\nHaruto\nYui\nSpain\n2\nHugo\nLucia", Color.red, Color.green, Color.black);

            var names = Enumerable.Range(0, 4).Select(i => picker.GetName()).ToList();
            var colours = Enumerable.Range(0, 3).Select(i => picker.GetColor()).ToList();

            Assert.Equal(4, names.Distinct().Count());
            Assert.Equal(3, colours.Distinct().Count());
            Assert.Contains(picker.GetName(), names);
            Assert.Contains(picker.GetColor(), colours);
        }

        #endregion

        #region 6 Pools

        [Fact]
        public void PoolReusesRecycledObjectsAndParticlesReturnWhenStopped()
        {
            GameObject star = null;
            ParticleSystem spark = null;
            EngineHost.LoadScene(() =>
            {
                var prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                star = new GameObject("Star");
                star.transform.SetParent(prefabs.transform);
                spark = new GameObject("Spark").AddComponent<ParticleSystem>();
                var main = spark.main;
                main.loop = false;
                main.duration = 0.5f;
                main.stopAction = ParticleSystemStopAction.Callback;
                spark.gameObject.AddComponent<ParticleHandlerBehaviour>();
                spark.transform.SetParent(prefabs.transform);
                var particles = new GameObject("Particles").AddComponent<ParticleController>();
                Set(particles, "_particles", new ParticleController.ParticleDictionary { { spark, 1 } });
            });

            var first = star.Spawn(null);
            first.Recycle();
            Assert.Same(first, star.Spawn(null));
            var played = spark.Play(Vector3.one);
            Assert.True(played.isPlaying);
            Assert.Equal(Vector3.one, played.transform.position);
            Run(0.6f);
            Assert.False(played.gameObject.activeSelf);
            Assert.Same(played, spark.Play(Vector3.zero));
        }

        #endregion

        #region 7 Text animator

        [Fact]
        public void QueuedTotalShowsTheSumOnceAddsStop()
        {
            QueuedTotalTextAnimator totals = null;
            Text text = null;
            EngineHost.LoadScene(() =>
            {
                var go = Ui("Totals");
                text = Ui("Text", go.transform).AddComponent<Text>();
                var coin = Ui("Coin", go.transform).AddComponent<Image>();
                var fade = coin.gameObject.AddComponent<RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes.ActivationFadeAnimationBehaviour>();
                Set(fade, "AnimationTarget", coin.transform);
                totals = go.AddComponent<QueuedTotalTextAnimator>();
                Set(totals, "_text", text);
                Set(totals, "_delay", 0.5f);
                Set(totals, "_coinAnimation", fade);
            });

            totals.Add(5);
            Run(0.3f);
            totals.Add(3);
            Run(0.4f);
            Assert.Equal("", text.text);
            Run(0.2f);
            Assert.Equal("+8", text.text);
            totals.Add(2);
            Run(0.6f);
            Assert.Equal("+2", text.text);
        }

        #endregion

        #region 8 Simple panels

        private class ShopPanel : Panel<ShopPanel>
        {
        }

        [Fact]
        public void PanelOpensAndClosesWithItsStaticEvents()
        {
            EngineHost.LoadScene(() => Ui("Shop").AddComponent<ShopPanel>());
            var events = new List<string>();
            Action<Panel<ShopPanel>> opened = p => events.Add("opened"), closed = p => events.Add("closed");
            ShopPanel.Opened += opened;
            ShopPanel.Closed += closed;

            ShopPanel.Instance.Close();
            var active = ShopPanel.Instance.gameObject.activeSelf;
            ShopPanel.Instance.Open();
            ShopPanel.Opened -= opened;
            ShopPanel.Closed -= closed;

            Assert.False(active);
            Assert.True(ShopPanel.Instance.gameObject.activeSelf);
            Assert.Equal(new[] { "closed", "opened" }, events);
        }

        #endregion

        #region 9 Gizmos

        [Fact]
        public void GizmosKeepWhatIsDrawnByKeyUntilRemoved()
        {
            GizmosController gizmos = null;
            EngineHost.LoadScene(() => gizmos = new GameObject("Gizmos").AddComponent<GizmosController>());

            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, Vector3.up));
            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, Vector3.right));
            gizmos.DrawSphere(new SphereDebugPack(Color.red, 1f, "spawn"));
            var drawn = EngineHost.DrawGizmos();
            gizmos.Remove("spawn");

            Assert.Equal(2, drawn.Count);
            Assert.Single(EngineHost.DrawGizmos());
        }

        #endregion

        #region 10 DraneVel stats

        private static Dictionary<string, BaseStat> Stats() => new Dictionary<string, BaseStat>
        {
            { "Level", new IntStat(1, 10, 1) },
            { "Coins", new LongStat(0, long.MaxValue, 0) },
            { "Volume", new FloatStat(0, 1, 1) },
            { "Vibration", new BoolStat(true) },
            { "Nick", new StringStat("guest") },
            { "Since", new DateStat() },
            { "Medals", new ListStat<string>("") },
            { "Best", new DictStat<int, int>("") }
        };

        [Fact]
        public void PlayerStatsSurviveARestartAndTempStatsDoNot()
        {
            PlayerStats.Initialize(Stats());
            TempStats.Initialize(Stats());
            PlayerStats.Set("Level", 40);
            PlayerStats.Set("Coins", 5000000000L);
            PlayerStats.Set("Volume", 0.25f);
            PlayerStats.Set("Vibration", false);
            PlayerStats.Set("Nick", "Zed");
            PlayerStats.Set("Since", new DateTime(2024, 5, 1));
            PlayerStats.Get<Dranolio.Plugins.Utility.ObservableList<string>>("Medals").Add("gold");
            PlayerStats.Get<Dranolio.Plugins.Utility.ObservableDict<int, int>>("Best").Add(2, 300);
            TempStats.Set("Level", 3);
            Run(15f);

            EngineHost.Reset();
            PlayerStats.Initialize(Stats());
            TempStats.Initialize(Stats());

            Assert.Equal(10, PlayerStats.Get<int>("Level"));
            Assert.Equal(5000000000L, PlayerStats.Get<long>("Coins"));
            Assert.Equal(0.25f, PlayerStats.Get<float>("Volume"));
            Assert.False(PlayerStats.Get<bool>("Vibration"));
            Assert.Equal("Zed", PlayerStats.Get<string>("Nick"));
            Assert.Equal(new DateTime(2024, 5, 1), PlayerStats.Get<DateTime>("Since"));
            Assert.Equal(1, PlayerStats.Get<Dranolio.Plugins.Utility.ObservableList<string>>("Medals").Count);
            Assert.True(PlayerStats.Get<Dranolio.Plugins.Utility.ObservableDict<int, int>>("Best").TryGetValue(2, out var best) && best == 300);
            Assert.Equal(1, TempStats.Get<int>("Level"));
        }

        #endregion

        #region 11 Fentator

        [Fact]
        public void AnimatorsCountTheShownNumberUpToItsNewValue()
        {
            MoneyIndicator money = null;
            Text text = null;
            TextMeshProUGUI score = null;
            EngineHost.LoadScene(() =>
            {
                text = Ui("Money").AddComponent<Text>();
                money = text.gameObject.AddComponent<MoneyIndicator>();
                Set(money, "_text", text);
                score = Ui("Score").AddComponent<TextMeshProUGUI>();
            });
            var animator = new ScientificNumberAnimator(score, 1000);
            var completed = false;

            money.InitializeValue(100);
            money.UpdateValue(300);
            animator.UpdateValue(new ScientificFloat(2f, 6), 0.5f, () => completed = true);
            Run(0.25f);
            var halfway = float.Parse(text.text, System.Globalization.NumberStyles.Number);
            Run(0.3f);

            Assert.InRange(halfway, 190, 210);
            Assert.Equal(300.ToString("n0"), text.text);
            Assert.Equal(Fentator.FloatingPoint.Extensions.Beautify(new ScientificFloat(2f, 6), 2), score.text);
            Assert.True(completed);
        }

        #endregion

        #region 12 PanNavigation demo

        [Fact]
        public void DemoViewsOpenAndCloseThroughNav()
        {
            var events = new List<string>();
            EngineHost.LoadScene(() =>
            {
                var root = Ui("Navigation");
                root.AddComponent<Canvas>();
                root.AddComponent<Nav>();
                var popups = root.GetComponent<PopupManager>();
                popups.BackgroundImage = Ui("PopupBackground", root.transform, false).AddComponent<RawImage>();
                popups.PopupRaycastBlocker = Ui("Blocker", root.transform, false);
                var overlays = root.GetComponent<OverlayManager>();
                overlays.BackgroundImage = Ui("OverlayBackground", root.transform, false).AddComponent<RawImage>();
                root.GetComponent<PanelManager>().AddDefinition("MyPanel", Ui("MyPanel", root.transform, false).AddComponent<MyPanel>());
                popups.AddDefinition("MyPopup", Ui("MyPopup", root.transform, false).AddComponent<MyPopup>());
                popups.AddDefinition("MyAsyncPopup", Ui("MyAsyncPopup", root.transform, false).AddComponent<MyAsyncPopup>());
                overlays.AddDefinition("MyOverlay", Ui("MyOverlay", root.transform, false).AddComponent<MyOverlay>());
            });
            Nav.Panel.Opened += t => events.Add("+" + t);
            Nav.Panel.Closed += t => events.Add("-" + t);
            Nav.Popup.Opened += t => events.Add("+" + t);
            Nav.Popup.Closed += t => events.Add("-" + t);
            Nav.Overlay.Opened += t => events.Add("+" + t);
            Nav.Overlay.Closed += t => events.Add("-" + t);
            Run(0.1f);

            Nav.Panel.Open("MyPanel");
            Nav.Popup.Register("MyPopup");
            Run(0.5f);
            Nav.Popup.Close();
            Run(0.5f);
            Nav.Popup.Register(new AsyncPopupParams("MyAsyncPopup", loadingOverlayContentType: "MyOverlay"));
            Run(1f);
            Nav.Popup.Close();
            Run(0.5f);
            Nav.Panel.Close();

            Assert.Equal(new[] { "+MyPanel", "+MyPopup", "-MyPopup", "+MyOverlay", "-MyOverlay", "+MyAsyncPopup", "-MyAsyncPopup", "-MyPanel" }, events);
        }

        #endregion

        #region 13 PublisherVariable

        [Fact]
        public void PublisherVariableTakesASetOnlyFromItsManipulator()
        {
            var health = new PublisherFloat(42, 100);
            var changes = new List<float>();
            health.Changed += changes.Add;

            health.Set(50, 7);
            health.Set(75, 42);

            Assert.Equal(new[] { 75f }, changes);
            Assert.Equal(75f, (float)health);
        }

        #endregion
    }
}
