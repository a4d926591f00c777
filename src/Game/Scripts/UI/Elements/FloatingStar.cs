/*
 * A pooled star that first jumps to a random screen point near the centre and then flies to a
 * target before recycling itself. IsPooled is true, so the base Start does nothing. Setup supplies
 * the target and camera and starts the animation, so it must be called each time the star is
 * reused.
 */
using DG.Tweening;
using RalriNex.Packages.PanObjectPool;
using UnityEngine;

namespace Game.Scripts.UI.Elements
{
    public class FloatingStar : FloatingUIObject
    {
        #region Fields
        
        [SerializeField] private Transform _target;
        [SerializeField] private float _xMax;
        [SerializeField] private float _xMin = 0.45f;
        [SerializeField] private float _viewPortMaxY = 0.3f;
        [SerializeField] private float _viewPortMinY;
        [SerializeField] private Ease _xEase;
        [SerializeField] private Ease _easing = Ease.InOutCirc;

        private Camera _camera;
        #endregion

        #region Overrides

        protected override bool IsPooled => true;

        protected override void SetSequence()
        {
            var sign = Random.Range(0, 2) == 1 ? 1 : -1;
            var yViewPortValue = Random.Range(_viewPortMinY, _viewPortMaxY);
            // A second draw below the chosen Y is normalised by _viewPortMaxY, so with min 0, max
            // 0.3 and a draw of 0.1 it gives 0.33. The eased offset then pulls X in from _xMin on
            // a random side.
            var yToExpo = (Random.Range(_viewPortMinY, yViewPortValue) - _viewPortMinY) / _viewPortMaxY;
            var frontEasedValue = DOVirtual.EasedValue(0, _xMax, yToExpo, _xEase);
            var viewPortX = sign * (_xMin - frontEasedValue);

            var viewPortPos = new Vector2(viewPortX, yViewPortValue);
            // Viewport offsets are measured from the centre, so (0.5, 0.5) is added before
            // converting to screen pixels.
            var screenPoint = _camera.ViewportToScreenPoint(Vector2.one * 0.5f + viewPortPos);
            gameObject.transform.DOMove(screenPoint, 0.5f).OnComplete(() =>
            {
                transform.DOMove(_target.position, Random.Range(1f, moveTime)).SetEase(_easing).OnComplete(() => { gameObject.Recycle(); });
            });
        }
        public void Setup(Transform target, Camera camera)
        {
            _target = target;
            _camera = camera;
            SetSequence();
        }
        #endregion
        
        private void OnDestroy()
        {
            // Kills the transform's move tweens so their callbacks do not run on a destroyed star.
            DOTween.Kill(gameObject.transform);
        }
    }
}
