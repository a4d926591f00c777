/*
 * Represents one numbered ball whose Number is an exponent: its Value is 2 raised to Number, its
 * label shows a shortened form of that power, and its material color is picked cyclically from a
 * list. Move slides the ball to a point while rolling it once around x. MergeTo chains a Move with
 * the target's Explode and then this ball's AfterMerge, so the moving ball survives with Number
 * raised by one while the target is hidden. Outline toggles a glow sprite tinted by ball type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using RocketCoroutine;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.Scripts.Behaviours
{
    public class BallBehaviour : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Exponent of the ball, not its displayed value; for example 3 stands for a value of 8.
        /// </summary>
        [SerializeField] private int _number;
        [SerializeField] protected List<GameObject> _ballParticles;
        
        [SerializeField] protected Renderer _renderer;

        [SerializeField] private float _moveDuration;
        [SerializeField] private Ease _moveEase;
        
        [SerializeField] private List<Color> _colors;

        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private SpriteRenderer _glow;

        private Color _rainbowColor = new Color(0, 0.85f, 0.35f, 1);
        private Color _bombColor = new Color(1, 0.275f, 0.337f, 1);

        private const string OutlineShaderPropertyName = "_OutlineWidth";
        private const string OutlineColorShaderPropertyName = "_OutlineColor";
        private const int BaseNumber = 2;

        #endregion

        #region Properties

        public virtual EBallType ballType { get; set; }

        /// <summary>
        /// Number 4 gives a Value of 16; the field is read directly, so an override of Number does
        /// not change it.
        /// </summary>
        public float Value => Mathf.Pow(BaseNumber, _number);
        public float MoveDuration => _moveDuration;

        public virtual int Number
        {
            get => _number;
            set
            {
                this._number = value;
                _text.text = ValueString;
                // Number 1 takes the first color and the index wraps, so with 5 colors Number 6
                // takes the first color again.
                _renderer.material.color = _colors[(_number - 1) % _colors.Count];
            }
        }

        public string ValueString
        {
            get
            {
                // The last digit of Number picks the power shown: digits 2 to 9 give 4 to 512, 0
                // gives 1024, and 1 gives "2" for Number 1 or "2048" otherwise; for example Number
                // 12 gives "4".
                var str = Number % 10 == 1 ? (Number == 1 ? "2" : "2048") : Mathf.Pow(2, Number % 10 == 0 ? 10 : Number % 10).ToString(CultureInfo.InvariantCulture);
                if (Number <= 11)
                    return str;
                // Each further ten steps adds a suffix: 12 to 21 are level 1 ("k"), so 12 shows
                // "4k"; from level 5 two letters starting at "aa" follow, so 52 shows "4aa" and 62
                // shows "4ab".
                var level = (Number - 2) / 10;
                
                switch (level)
                {
                    case 0: str ??= "";
                        break;
                    case 1: str += "k";
                        break;
                    case 2: str += "m";
                        break;
                    case 3: str += "b";
                        break;
                    case 4: str += "t";
                        break;
                    default:
                        var letterA = 97;
                        var suffixIndex = level - 5;
                        var secondLetter = (char)(letterA + (suffixIndex % 26));
                        var firstLetter = (char)(letterA + (suffixIndex / 26));
                        str += firstLetter.ToString() + secondLetter;
                        break;
                }
                return str;
            }
        }

        #endregion
        
        #region Builtin methods

        private void Awake()
        {
            // The label tilt waits for loaded data because the 3D camera setting is read from the
            // config.
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(() =>
            {
                if (Singleton<GameConfig>.Instance.CameraIn3D)
                    if (_text)
                    {
                         _text.transform.Rotate(-5, 0, 0);
                    }
            });
        }

        #endregion

        #region Methods

        public void Move(Vector3 destination, Action onComplete = null)
        {
            // A ball already at the destination does not move, and onComplete is not called in
            // that case.
            if (Vector3.Distance(destination, transform.position) < Mathf.Epsilon)
                return;
            transform.DOMove(destination, _moveDuration).SetUpdate(UpdateType.Fixed).SetEase(_moveEase).OnComplete(() =>
            {
                onComplete?.Invoke();
            });
            // A relative 360 degree turn around x over the same duration makes the ball roll while
            // it moves; when it ends, the rotation snaps to -180 around y.
            transform.DORotate(Vector3.right * 360, _moveDuration, RotateMode.Fast)
                .SetEase(_moveEase).SetRelative().OnComplete(() =>
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
                });
        }
        
        public virtual void MergeTo(BallBehaviour target, Action<BallBehaviour> onComplete = null)
        {
            // Only after arrival is the target hidden through Explode and this ball advanced; the
            // callback receives the hidden target, not this ball.
            Move(target.transform.position, () =>
            {
                target.Explode();
                AfterMerge();
                onComplete?.Invoke(target);
            });
        }

        public void AfterMerge()
        {
            // Setting Number rather than the field also refreshes the label and color.
            Number++;
            transform.DORotate(new Vector3(0, -180, 0), 0.2f, RotateMode.Fast);
        }
        
        public void Outline(bool open, EBallType type = EBallType.Rainbow)
        {
            // The glow's active state always follows open; only Rainbow and Bomb set a tint, so
            // other types keep the previous glow color.
            _glow.gameObject.SetActive(open);
            if (open)
            {
                switch (type)
                {
                    case EBallType.Rainbow:
                        _glow.color = _rainbowColor;
                        break;
                    case EBallType.Bomb:
                        _glow.color = _bombColor;
                        break;
                }
            }
        }

        public virtual void Explode()
        {
            // The particle prefab uses the same wrapped index as the color and is spawned one unit
            // above the ball; the ball is then deactivated rather than destroyed.
            var particle = Instantiate(_ballParticles[(_number - 1) % _ballParticles.Count]);
            particle.transform.position = transform.position + new Vector3(0, 1, 0);
            gameObject.SetActive(false);
        }

        #endregion
    }
}
