// Unity's part for the game's scene: the camera, GameController and the game's controllers, the level prefab with its ring,
// thorns, thrower and ball prefabs.
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Behaviours;
using Assets.Game.Scripts.Controllers;
using Assets.Game.Scripts.Models;
using Assets.Game.Scripts.WindowsBuild;
using Cinemachine;
using DG.Tweening;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using RalriNex.Packages.GizmosHelper;
using TMPro;
using UnityEngine;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        /// <summary>
        /// Set once here; BuildHud reads it and components on its object, so BuildBoard has to run
        /// first.
        /// </summary>
        public static GameController GameController { get; private set; }
        /// <summary>
        /// Filled by Balloon and read later by BuildHud, which hands it the balloon button and
        /// spawn anchor.
        /// </summary>
        private static BaloonSpawnController _balloonSpawner;

        private static void BuildBoard()
        {
            var camera = Make<Camera>("Main Camera", null);
            // The MainCamera tag is what Camera.main looks up.
            camera.tag = "MainCamera";
            camera.orthographic = true;
            // Ten units above the origin and turned 90° about x, the camera looks straight down.
            // Screen up is +z and screen right is +x.
            camera.transform.position = new Vector3(0, 10, 0);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            // It renders into a texture the size of the host screen, with a 24-bit depth buffer,
            // not to a display.
            camera.targetTexture = new RenderTexture(EngineHost.ScreenWidth, EngineHost.ScreenHeight, 24);
            var cameraController = Add<MainCameraController>(camera.gameObject);
            Set(cameraController, "_camera", camera);
            Set(cameraController, "_3DVcam", Make<CinemachineVirtualCamera>("3DVcam", camera.transform));
            Set(cameraController, "_2DVcam", Make<CinemachineVirtualCamera>("2DVcam", camera.transform));

            var board = Make("Board", null);
            // The background, its light and the ball shadow are children of Board, passed to
            // BackgroundController by field name.
            var background = Add<BackgroundController>(board);
            Set(background, "_entireBackground", Make("Background", board.transform));
            Set(background, "_backgroundLight", Make("BackgroundLight", board.transform));
            Set(background, "_ballShadow", Make("BallShadow", board.transform));
            Balloon(board.transform);
            Add<GizmosController>(board);

            var controllers = Make("Controllers", null);
            GameController = Add<GameController>(controllers);
            Set(GameController, "_gameData", ScriptableObject.CreateInstance<GameData>());
            // The level is built under _prefabs and given to GameController as _levelPrefab, not
            // placed in the scene.
            Set(GameController, "_levelPrefab", LevelPrefab());
            Add<ScoreController>(controllers);
            Add<MultiplierController>(controllers);
            Add<MedalController>(controllers);
            Add<ShuffleController>(controllers);
            Add<ProfileController>(controllers);
            Add<TutorialController>(controllers);
            Add<FloatingTextController>(controllers);
            var crystals = Add<MovingCrystalAnimator>(controllers);
            // Three objects named Crystal, made under the animator's own transform.
            Set(crystals, "_crystals", Enumerable.Range(0, 3).Select(i => Make("Crystal", crystals.transform, false)).ToList());
        }

        // The ×2 balloon: the ground it raycasts (a box on layer 8), its path across the top of the board and its prefab.
        // Its spawn anchor and the button that follows the balloon are on the HUD.
        private static void Balloon(Transform board)
        {
            _balloonSpawner = Make<BaloonSpawnController>("BalloonSpawner", board);
            var ground = Make<BoxCollider>("Ground", board);
            // A 20 by 20 box, 0.1 thick, on layer 8; the mask 1 << 8, which is 256, selects that
            // layer alone.
            ground.size = new Vector3(20, 0.1f, 20);
            ground.gameObject.layer = 8;
            Set(_balloonSpawner, "_groundLayer", (LayerMask)(1 << 8));
            var path = Make<CinemachinePath>("BalloonPath", board);
            // The three points form an arc across the top of the board: x runs from -1.5 to 1.5
            // and z rises from 3.5 to 4 at the middle.
            path.m_Waypoints = new[]
            {
                new CinemachinePath.Waypoint { position = new Vector3(-1.5f, 0, 3.5f) },
                new CinemachinePath.Waypoint { position = new Vector3(0, 0, 4f) },
                new CinemachinePath.Waypoint { position = new Vector3(1.5f, 0, 3.5f) }
            };
            Set(_balloonSpawner, "_baloonPath", path);
            Set(_balloonSpawner, "_spawnHeight", 2f);
            Set(_balloonSpawner, "_referenceScreenMoveDistance", 8f);
            // The balloon is a prefab under _prefabs; its scale, timing and floating values are
            // set by field name before it goes to the spawner.
            var balloon = Make<MultiplierBalloonBehaviour>("Balloon", _prefabs);
            Set(balloon, "_startScale", 0.5f);
            Set(balloon, "_defaultScale", 1f);
            Set(balloon, "_scaleDuration", 0.3f);
            Set(balloon, "_floatingSpeed", 0.2f);
            Set(balloon, "_floatingRange", 0.1f);
            Set(_balloonSpawner, "_baloonPrefab", balloon);
        }

        // The level: the ring (BallSortingController), its thorns and the thrower with its aiming arrow; balls live under the level.
        private static LevelBehaviour LevelPrefab()
        {
            var level = Make<LevelBehaviour>("Level", _prefabs);
            var center = Make("Center", level.transform).transform;
            var ring = Make<BallSortingController>("Ring", level.transform);
            // One normal-ball prefab serves twice: it is the ring's _ballPrefab and the first of
            // the thrower's prefabs.
            var normal = BallPrefab<NormalBallBehaviour>("Ball");
            Set(ring, "_center", center);
            Set(ring, "_ballPrefab", normal);
            Set(ring, "_mergeDelay", 0.15f);
            Set(level, "_ballSortingController", ring);

            var thorns = Make<ThornsBehaviour>("Thorns", level.transform);
            Set(thorns, "_glowRenderers", new List<Renderer> { Make<MeshRenderer>("Glow", thorns.transform) });

            var thrower = Make<ThrowingBallBehaviour>("Thrower", level.transform);
            Add<ThrowingBallController>(thrower.gameObject);
            Set(thrower, "_ballSortingController", ring);
            Set(thrower, "_ballPrefabs", new BallBehaviour[]
            {
                normal, BallPrefab<RainbowBallBehaviour>("RainbowBall"), BallPrefab<BombBallBehaviour>("BombBall")
            });
            // The container is named Arrow under Thrower. Commands.Show finds it by the path
            // Thrower/Arrow, so its aim line depends on both names.
            Set(thrower.GetComponent<ThrowingBallController>(), "_arrowContainer", Make("Arrow", thrower.transform, false));
            return level;
        }

        private static BallBehaviour BallPrefab<T>(string name) where T : BallBehaviour
        {
            var ball = Make<T>(name, _prefabs);
            // The burst is its own prefab under _prefabs, not a child of the ball. It plays once
            // for 1 s, and its GameObject is destroyed when it stops.
            var burst = Make<ParticleSystem>(name + "Burst", _prefabs);
            var main = burst.main;
            main.loop = false;
            main.duration = 1f;
            main.stopAction = ParticleSystemStopAction.Destroy;
            Set(ball, "_renderer", Add<MeshRenderer>(ball.gameObject));
            Set(ball, "_text", Make<TextMeshProUGUI>("Label", ball.transform));
            // _glow's active state is what Show reads to wrap a ball in parentheses on the ring
            // line.
            Set(ball, "_glow", Make<SpriteRenderer>("Glow", ball.transform, false));
            Set(ball, "_ballParticles", new List<GameObject> { burst.gameObject });
            Set(ball, "_moveDuration", 0.25f);
            Set(ball, "_moveEase", Ease.OutQuad);
            // Eleven colours in which green rises and blue falls by 1/11 each step. Index 0 is (1,
            // 0, 1) and index 10 is about (1, 0.91, 0.09).
            Set(ball, "_colors", Enumerable.Range(0, 11).Select(i => new Color(1f, i / 11f, 1f - i / 11f, 1f)).ToList());
            return ball;
        }
    }
}
