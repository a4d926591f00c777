/*
 * Resets a UI Text to its cached look each time a string is shown. Awake stores the text's colour,
 * effect colours and transform. AnimateText restores them, places the text at a spawn point, can
 * turn it toward a look-at point, enables it and shows any particle images in white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Packages.TextAnimator
{
    public class TextAnimator : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private Outline _textOutline;
        [SerializeField] private Shadow _textShadow;
        [SerializeField] private Vector3 _lastScale;
        [SerializeField] private float _movement;
        [SerializeField] protected float _verticalMovementDuration;
        [SerializeField] private float _scaleDuration;
        [SerializeField] private RectTransform _spawnArea;
        [SerializeField] private RectTransform _lookAtPoint;
        [SerializeField] private float _particleDelay;
        [SerializeField] private float _particleAnimationDuration;
        [SerializeField] private Image[] _particles;

        private Vector3 _defaultScale;
        private Vector2 _defaultPosition;
        private Vector3 _defaultRotation;
        private Color _defaultColor;
        private Color _defaultOutlineColor;
        private Color _defaultShadowColor;

        /// <summary>
        /// Must run before AnimateText, since every reset uses these cached defaults.
        /// </summary>
        private void Awake()
        {
            _defaultColor = _text.color;

            if (_textOutline != null)
                _defaultOutlineColor = _textOutline.effectColor;

            if (_textShadow != null)
                _defaultShadowColor = _textShadow.effectColor;

            _defaultPosition = _text.transform.localPosition;
            _defaultRotation = _text.transform.localEulerAngles;
            _defaultScale = _text.transform.localScale;
        }

        public void AnimateText(string text) => AnimateText(text, _defaultColor, _lastScale);

        public void AnimateText(string text, Color color) => AnimateText(text, color, _lastScale);

        public void AnimateText(string text, Color color, Vector3 endScale)
        {
            // Without a spawn area the text goes back to its original local position; otherwise it
            // gets a random point inside the area's rect, in that rect's local coordinates.
            var spawnPoint = _spawnArea == null ? _defaultPosition : RandomPosition();

            _text.text = text;
            _text.color = color;

            // Effect colours go back to their defaults whatever colour the text is given.
            if (_textOutline != null)
                _textOutline.effectColor = _defaultOutlineColor;

            if (_textShadow != null)
                _textShadow.effectColor = _defaultShadowColor;

            _text.transform.localScale = _defaultScale;
            _text.transform.localPosition = spawnPoint;
            _text.transform.localEulerAngles = _lookAtPoint == null ? _defaultRotation : GetLookAtRotation();
            _text.enabled = true;

            if (_particles != null && _particles.Length > 0)
                PlayParticles();

            Vector2 RandomPosition() => new(Random.Range(_spawnArea.rect.xMin, _spawnArea.rect.xMax), Random.Range(_spawnArea.rect.yMin, _spawnArea.rect.yMax));

            void PlayParticles()
            {
                foreach (var particle in _particles)
                {
                    particle.gameObject.SetActive(true);
                    particle.color = Color.white;
                }
            }

            Vector3 GetLookAtRotation()
            {
                // The angle around z runs from the look-at point's own position vector to the
                // direction from that point to the spawn point, plus 180. With look-at (0, 100)
                // and spawn (100, 100), the direction (-100, 0) is 90 degrees counter-clockwise
                // from (0, 100), which gives z = 270.
                var angle = Vector3.SignedAngle(_lookAtPoint.anchoredPosition, spawnPoint - _lookAtPoint.anchoredPosition, Vector3.forward) + 180;
                return new Vector3(0, 0, angle);
            }
        }
    }
}
