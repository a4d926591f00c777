/*
 * Drives a button's look from an interpolation value t in 0..1, blending height, minimum width and
 * text scale between two serialized states. Icon visibility is chosen by the direction t moved,
 * not by t itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Utility.Interpolation
{
    [Serializable]
    public class ButtonAnimator : IAnimatable
    {
        public LayoutElement Element;
        public GameObject ActiveIcon;
        public GameObject InactiveIcon;
        public RectTransform ContainerTransform;
        public RectTransform ActiveIconTransform;
        public RectTransform InactiveIconTransform;
        public TextMeshProUGUI Text;


        [SerializeField] private State _initialState;
        [SerializeField] private State _finalState;

        public void Animate(float t, float delta)
        {
            // Changes under 0.001 are ignored entirely, so calling again with the same t leaves
            // everything untouched, including icon visibility.
            if (Mathf.Abs(delta) < 0.001f) return;
            // Moving toward 1 applies the final state's icon choice at once; moving toward 0
            // applies the initial state's, even at mid-range t.
            if (delta > 0)
            {
                ActiveIcon.SetActive(_finalState.IconActive);
                InactiveIcon.SetActive(!_finalState.IconActive);
            }
            else
            {
                ActiveIcon.SetActive(_initialState.IconActive);
                InactiveIcon.SetActive(!_initialState.IconActive);
            }

            var height = Mathf.Lerp(_initialState.Height, _finalState.Height, t);
            ContainerTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

            Element.minWidth = Mathf.Lerp(_initialState.MinWidth, _finalState.MinWidth, t);
            Text.transform.localScale = Vector3.Lerp(_initialState.TextScale, _finalState.TextScale, t);

            // Both icons get the same position, sliding from InactiveIconTransform at t 0 to
            // ActiveIconTransform at t 1; t 0.5 places them midway.
            ActiveIcon.transform.position =
                Vector3.Lerp(InactiveIconTransform.position, ActiveIconTransform.position, t);
            InactiveIcon.transform.position =
                Vector3.Lerp(InactiveIconTransform.position, ActiveIconTransform.position, t);
        }

        [Serializable]
        public struct State
        {
            public float Height;
            public float MinWidth;
            public Vector3 TextScale;
            public bool IconActive;
        }
    }
}
