// AI, voxel, texture painting, in-game profiles, pools, gizmos.
using System;
using System.Collections.Generic;
using System.Linq;
using RalriNex.Packages.AI;
using RalriNex.Packages.AI.Enums;
using RalriNex.Packages.AI.Interfaces;
using RalriNex.Packages.AI.Logics;
using RalriNex.Packages.AI.Logics.Conditions;
using RalriNex.Packages.GizmosHelper;
using RalriNex.Packages.InGameProfile.Behaviours;
using RalriNex.Packages.InGameProfile.Controllers;
using RalriNex.Packages.InGameProfile.Enums;
using RalriNex.Packages.InGameProfile.Models;
using RalriNex.Packages.PanObjectPool;
using RalriNex.Packages.ParticlePooling;
using RalriNex.Packages.TexturePainter.Behaviours;
using RalriNex.Packages.Voxel.Scripts.Behaviours;
using RalriNex.Packages.Voxel.Scripts.Models;
using RalriNex.Packages.VoxelSeperator.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Packages
{
    public static partial class Program
    {
        #region AI

        // A project's agent, behaviour, state and their assets: the agent walks at the speed AIController gives its behaviour.
        public class Walker : MonoBehaviour, IAIAgent
        {
            public float Travelled;
        }

        public class WalkModel : AIBehaviourModel
        {
            protected override IAIBehaviour GetInstance() => new Walk(this);
        }

        public class Walk : AIBehaviour<WalkModel>
        {
            public Walker Walker;

            public Walk(WalkModel data) : base(data)
            {
            }

            public override void Initialize(IAIAgent character) => Walker = (Walker)character;
        }

        public class WalkState : AIStateBehaviour<Walk, WalkModel>
        {
            protected override void RunBehaviour() =>
                Behaviour.Walker.Travelled += AIController.Instance.Parameters[Behaviour.BehaviourType]() * Time.deltaTime;
        }

        public class WalkStateModel : AIStateModel
        {
            public override IAiState GetState() => new WalkState();
        }

        // Behaviour types are pooled statically by their name.
        public static WalkModel Walking(string type, int priority, float lockSeconds, bool ignorePriorityAtEnd,
            AIBehaviourOverrideType overrideType = AIBehaviourOverrideType.PriorityCheck)
        {
            var locker = new AILocker { LockDuration = lockSeconds };
            Set(locker, "_useTimeLock", true);
            Set(locker, "_ignorePriorityOnLockTimeEnd", ignorePriorityAtEnd);
            Set(locker, "_lockExceptionLogics", new AILocker.LockExceptionDictionary());
            return Asset<WalkModel>(("_behaviourType", type), ("_priority", priority), ("_lock", locker), ("_overrideType", overrideType));
        }

        public static AILogic Logic(WalkModel variant, AICondition condition) =>
            Asset<AILogic>(("_aiStateType", variant.BehaviourType), ("_priority", variant.Priority),
                ("BehaviourVariants", new List<AIBehaviourModel> { variant }), ("Conditions", new List<AICondition> { condition }));

        // An agent that starts in first's state; AIController walks it at 0 m/s in first, 2 m/s in second.
        public static AIBrain Brain(WalkModel first, AILogic[] firstLogics, WalkModel second, AILogic[] secondLogics)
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

        private static void Ai()
        {
            var idle = Walking("Idle", 0, 0.5f, false, AIBehaviourOverrideType.DoNotOverride);
            var chase = Walking("Chase", 1, 1f, true);
            var flee = Walking("Flee", 2, 1f, false, AIBehaviourOverrideType.Override);
            var brain = Brain(idle, new[] { Logic(flee, Asset<Dice>(("rate", 0f))), Logic(chase, Asset<True>()) },
                chase, new[] { Logic(idle, Asset<Dice>(("rate", 1f))) });

            brain.Enable();
            var timeline = new List<string> { "Idle at 0.00 s" };
            for (var frame = 0; frame < 150; frame++)
            {
                var before = brain.CurrentBehaviour;
                EngineHost.Step();
                if (brain.CurrentBehaviour != before)
                {
                    timeline.Add($"{brain.CurrentBehaviour.BehaviourType} at {Time.time:0.00} s");
                }
            }
            Print("Idle locks 0.5 s, then Chase (True; Flee's Dice(0) never passes); Chase locks 1 s, then lets lower Idle in (Dice(1)):");
            Print("  " + string.Join(", ", timeline));
            Print($"walked {brain.GetComponent<Walker>().Travelled:0.00} m at AIController's speeds (Idle 0, Chase 2)");
            var replaced = new List<string>();
            foreach (var model in new[] { chase, idle, idle })
            {
                var current = brain.CurrentBehaviour;
                brain.SetBehaviour(model);
                replaced.Add($"{model.BehaviourType} while {current.BehaviourType}: {(brain.CurrentBehaviour != current ? "taken" : "kept the current")}");
            }
            Print("SetBehaviour " + string.Join("; ", replaced) + " (Chase: PriorityCheck, Idle: DoNotOverride)");
        }

        #endregion

        #region Voxel

        // A crate that explodes, a ball to hit it and a wall of four held bricks for the separator.
        public static (VoxelVolumeBehaviour Volume, RigidbodyExploder Exploder, Rigidbody Ball, VolumeBehaviour Wall) Crate() => Scene(() =>
        {
            var go = new GameObject("Crate");
            var volume = go.AddComponent<VoxelVolumeBehaviour>();
            var exploder = go.AddComponent<RigidbodyExploder>();
            Set(exploder, "explosionForce", 12f);
            Set(exploder, "explosionRadius", 4f);
            Set(exploder, "explosionDamping", 0.25f);
            var ball = new GameObject("Ball").AddComponent<Rigidbody>();
            var wall = new GameObject("Wall").AddComponent<VolumeBehaviour>();
            for (var i = 0; i < 4; i++)
            {
                var brick = new GameObject("Brick" + i).AddComponent<Rigidbody>();
                brick.isKinematic = true;
                brick.useGravity = false;
                brick.transform.SetParent(wall.transform, false);
            }
            return (volume, exploder, ball, wall);
        });

        private static void Voxel()
        {
            var (volume, exploder, ball, wall) = Crate();
            var red = new Material((Shader)null) { name = "Red" };
            var cubes = new List<CubeModel>();
            for (var i = 0; i < 8; i++)
            {
                cubes.Add(new CubeModel { LocalPosition = new Vector3(i % 2, i / 2 % 2, i / 4) - Vector3.one * 0.5f, Size = Vector3.one, Material = red });
            }
            volume.Initialize(new VoxelVolumeModel { LocalPosition = new Vector3(0, 1, 0), Cubes = cubes.ToArray() });
            var first = volume.Cubes[0];
            Print($"volume built {volume.Cubes.Length} cubes under {volume.name}; Cube0 at {first.transform.position}, " +
                  $"size {first.transform.localScale}, material {first.GetComponent<Renderer>().material.name}");

            var bodies = volume.Cubes.Select(c => c.GetComponent<Rigidbody>()).ToArray();
            exploder.Initialize(bodies);
            Print($"exploder holds them: kinematic {bodies.All(b => b.isKinematic)}, gravity {bodies.Any(b => b.useGravity)}");
            ball.velocity = new Vector3(0, 0, 20);
            exploder.Explode(volume.transform.position, ball);
            Print($"Explode at the crate, hit by a ball at 20 m/s: kinematic {bodies.Any(b => b.isKinematic)}, " +
                  $"Cube0 velocity {bodies[0].velocity}, Cube7 velocity {bodies[7].velocity}");

            var bricks = wall.GetComponentsInChildren<Rigidbody>();
            wall.OpenPhysics();
            Print($"separator: OpenPhysics splits the wall, {bricks.Count(b => !b.isKinematic && b.useGravity)} of {bricks.Length} bricks fall free");
        }

        #endregion

        #region Texture painting

        // A scratch card as a project would write it: the brush reveals the picture under the cover, and the share of
        // the progress mask that the brush has cleared is the painted share.
        public class ScratchCard : PaintBaseBehaviour
        {
            public Texture2D Picture;
            public int Radius = 1;
            private int _cleared;

            public override void Paint(Vector2 textureCoord)
            {
                var picture = Picture.GetPixels32();
                int cx = (int)(textureCoord.x * FinalTexture.width), cy = (int)(textureCoord.y * FinalTexture.height);
                for (var y = Mathf.Max(0, cy - Radius); y <= Mathf.Min(FinalTexture.height - 1, cy + Radius); y++)
                {
                    for (var x = Mathf.Max(0, cx - Radius); x <= Mathf.Min(FinalTexture.width - 1, cx + Radius); x++)
                    {
                        FinalPixels[y * FinalTextureWidth + x] = picture[y * FinalTextureWidth + x];
                        var p = y / ProgressCompression * ProgressTextureWidth + x / ProgressCompression;
                        if (p < ProgressPixels.Length && ProgressPixels[p].a > 0)
                        {
                            ProgressPixels[p] = Clear;
                            _cleared++;
                        }
                    }
                }
                FinalTexture.SetPixels32(FinalPixels);
                FinalTexture.Apply();
                _progress = _cleared / (float)ColoredPixelCount;
            }

            public override void FillTexture()
            {
                for (var y = 0; y < FinalTexture.height; y++)
                {
                    for (var x = 0; x < FinalTexture.width; x++)
                    {
                        Paint(new Vector2((x + 0.5f) / FinalTexture.width, (y + 0.5f) / FinalTexture.height));
                    }
                }
            }
        }

        public static Texture2D Filled(int size, Func<int, Color32> pixel)
        {
            var texture = new Texture2D(size, size);
            texture.SetPixels32(Enumerable.Range(0, size * size).Select(pixel).ToArray());
            texture.Apply();
            return texture;
        }

        // A card on a renderer whose material shows the cover, with its textures set up.
        public static ScratchCard Card(Texture2D cover, Texture2D picture, int radius)
        {
            var card = Scene(() =>
            {
                var renderer = new GameObject("ScratchCard").AddComponent<MeshRenderer>();
                renderer.material = new Material((Shader)null) { mainTexture = cover };
                var scratch = renderer.gameObject.AddComponent<ScratchCard>();
                scratch.Renderer = renderer;
                scratch.Picture = picture;
                scratch.Radius = radius;
                return Set(scratch, "DrawProgress", true);
            });
            card.SetMainTexture();
            card.SetProgressTexture();
            return card;
        }

        private static void TexturePainting()
        {
            var gold = new Color32(255, 200, 0, 255);
            var card = Card(Filled(12, i => new Color32(128, 128, 128, 255)), Filled(12, i => gold), 1);
            card.Activate();
            Print($"cover {card.InitialTexture.width}x{card.InitialTexture.height} on the renderer: {card.Renderer.material.mainTexture == card.FinalTexture}; " +
                  $"progress mask {card.ProgressTexture.width}x{card.ProgressTexture.height}");
            card.Paint(new Vector2(0.2f, 0.2f));
            var revealed = card.FinalTexture.GetPixels32().Count(c => c.Equals(gold));
            Print($"one stroke: {revealed} of 144 pixels show the picture, painted share {card.Progress:0.00}");
            card.Paint(new Vector2(0.8f, 0.8f));
            Print($"two strokes: painted share {card.Progress:0.00}");
            card.FillTexture();
            Print($"filled: painted share {card.Progress:0.00}, picture fully shown {card.FinalTexture.GetPixels32().All(c => c.Equals(gold))}");
        }

        #endregion

        #region In-game profiles

        private const string BotNames =
            "Brazil|Lucas|Ana China|Wei|Li Finland|Aino|Eero France|Louis|Chloe Germany|Lukas|Mia Israel|Noam|Tamar Italy|Luca|Giulia " +
            "Japan|Haruto|Yui Mexico|Diego|Sofia Netherlands|Daan|Emma Poland|Jakub|Zofia Portugal|Joao|Beatriz Russia|Ivan|Olga " +
            "SaudiArabia|Faisal|Noura SouthKorea|Minjun|Seoyeon Spain|Hugo|Lucia Turkey|Emre|Elif UnitedKingdom|Oliver|Amelia UnitedStates|Liam|Ava";

        // The picker with a name list ("Nation|Name|Name ...", space-separated) as its text asset holds it: the nation,
        // the count of its names, then the names, one a line; the given colours; the global flag and four nations' flags.
        public static ProfilePickerController Picker(string names, params Color[] colours)
        {
            var picker = new GameObject("Profiles").AddComponent<ProfilePickerController>();
            Set(picker, "_botNameDatabaseText", new TextAsset(string.Join("\n", names.Split(' ').Select(entry =>
            {
                var parts = entry.Split('|');
                return parts[0] + "\n" + (parts.Length - 1) + "\n" + string.Join("\n", parts.Skip(1));
            }))));
            Set(picker, "_colorDatabase", new ColorStorage { Colors = colours.ToList() });
            picker.Flags = new FlagDictionary { Global = Sprite("flag-global") };
            foreach (var nation in new[] { Nationality.Japan, Nationality.Brazil, Nationality.Turkey, Nationality.France })
            {
                picker.Flags.Flags.Add(nation, Sprite("flag-" + nation));
            }
            return picker;
        }

        private static void Profiles()
        {
            ProfilePickerController picker = null;
            var bots = new List<InGameProfileElement>();
            EngineHost.LoadScene(() =>
            {
                picker = Picker(BotNames, Color.red, Color.green, Color.white, Color.black);
                for (var i = 0; i < 4; i++)
                {
                    var bot = Ui("Bot" + i);
                    var profile = bot.AddComponent<InGameProfileElement>();
                    Set(profile, "_name", Ui("Name", bot.transform).AddComponent<Text>());
                    Set(profile, "_flag", Ui("Flag", bot.transform).AddComponent<Image>());
                    Set(profile, "_container", bot.transform);
                    var colour = bot.AddComponent<InGameProfileColorElement>();
                    Set(colour, "_colorTargetElements", new Graphic[] { bot.transform.Find("Flag").GetComponent<Image>() });
                    Set(colour, "_rendererMaterialTargets", new MaterialTarget[0]);
                    bots.Add(profile);
                }
            });
            foreach (var bot in bots)
            {
                bot.RandomizePlayerProfile();
                var flag = bot.transform.Find("Flag").GetComponent<Image>();
                Print($"{bot.name}: {bot.transform.Find("Name").GetComponent<Text>().text}, flag {Name(flag.sprite)}, " +
                      $"colour {bot.GetComponent<InGameProfileColorElement>().Color}");
            }
            picker.ClearUsedProfiles();
            var names = Enumerable.Range(0, 38).Select(i => picker.GetName()).ToList();
            Print($"38 names drawn from the 38 in the list: {names.Distinct().Count()} different; the 39th starts the list over: {picker.GetName()}");
            Print($"a name for Japan or Spain: {picker.GetName(Nationality.Japan, Nationality.Spain)}; flag of Spain (none in the set): {Name(picker.GetFlag(Nationality.Spain))}");
        }

        #endregion

        #region Pools

        // A star and a spark (two pooled copies, 0.5 s, back to the pool when stopped) under inactive prefabs, and a field.
        public static (GameObject Star, ParticleSystem Spark, Transform Field) Pool() => Scene(() =>
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var star = new GameObject("Star");
            star.transform.SetParent(prefabs.transform, false);
            var spark = new GameObject("Spark").AddComponent<ParticleSystem>();
            var main = spark.main;
            main.loop = false;
            main.duration = 0.5f;
            main.stopAction = ParticleSystemStopAction.Callback;
            spark.gameObject.AddComponent<ParticleHandlerBehaviour>();
            spark.transform.SetParent(prefabs.transform, false);
            var particles = new GameObject("Particles").AddComponent<ParticleController>();
            Set(particles, "_particles", new ParticleController.ParticleDictionary { { spark, 2 } });
            return (star, spark, new GameObject("Field").transform);
        });

        private static void Pools()
        {
            var (star, spark, field) = Pool();
            var first = star.Spawn(field);
            var second = star.Spawn(field);
            first.Recycle();
            var recycled = !first.activeSelf;
            var third = star.Spawn(field);
            Print($"spawned 2 stars under {field.name}, recycled one (inactive {recycled}); the next spawn reuses it: {third == first}, parent {third.transform.parent.name}");

            var played = spark.Play(new Vector3(1, 2, 0));
            Print($"particle played from the pool at {played.transform.position}: playing {played.isPlaying}, pooled copy {played != spark}");
            Run(0.6f);
            Print($"after its 0.5 s it stopped and went back to the pool: active {played.gameObject.activeSelf}");
            var again = spark.Play(new Vector3(0, 0, 5));
            Print($"played again: same object {again == played}, at {again.transform.position}, playing {again.isPlaying}");
        }

        #endregion

        #region Gizmos

        private static void GizmosJob()
        {
            var gizmos = Scene(() => new GameObject("Gizmos").AddComponent<GizmosController>());
            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, new Vector3(0, 5, 0)));
            gizmos.DrawSphere(new SphereDebugPack(Color.red, 0.5f, "spawn", new Vector3(1, 1, 0)));
            gizmos.DrawPath(new PathDebugPack("route", new[] { Vector3.zero, Vector3.one, new Vector3(2, 0, 0) },
                new SphereDebugPack(Color.white, 0.1f), new LineDebugPack(Color.white)));
            var drawn = EngineHost.DrawGizmos();
            Print($"keys ray, spawn, route: {drawn.Count} shapes drawn each gizmo pass; {drawn[1]}; {drawn[0]}");
            gizmos.DrawLine(new LineDebugPack(Color.green, "ray", Vector3.zero, new Vector3(0, 9, 0)));
            gizmos.Remove("spawn");
            drawn = EngineHost.DrawGizmos();
            Print($"ray redrawn, spawn removed: {drawn.Count} shapes; {drawn[0]}; spawn sphere gone {!drawn.Any(d => d.StartsWith("sphere (1.00, 1.00, 0.00)"))}");
        }

        #endregion
    }
}
