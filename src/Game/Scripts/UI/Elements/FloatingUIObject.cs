/*
 * Base for animated UI pop-ups. Subclasses supply the tween in SetSequence and say whether they
 * are pooled. Non-pooled objects start animating from Start, while pooled ones must trigger
 * SetSequence themselves each time they are reused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public abstract class FloatingUIObject : MonoBehaviour
    {
        #region Fields
        [Space]
        [SerializeField] protected float scaleTime = 1;
        [SerializeField] protected float fadeTime = 0.5f;
        [SerializeField] protected float moveTime = 1;
        
        #endregion

        #region Properties
        protected abstract bool IsPooled { get; }
        #endregion

        #region Messages

        private void Start()
        {
            if (!IsPooled)
            {
                SetSequence();
            }
        }

        #endregion

        protected abstract void SetSequence();
        protected void Setup() { }
    }
}
