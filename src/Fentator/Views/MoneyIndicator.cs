/*
 * Shows an animated money amount in a UI Text. Each frame advances a NumberAnimator and prints its
 * value with group separators. InitializeValue must run before UpdateValue, which otherwise hits a
 * null animator.
 */
using UnityEngine;
using Fentator.Utilities;
using UnityEngine.UI;

namespace Fentator.Views
{
    public class MoneyIndicator : MonoBehaviour
    {
        [SerializeField] private Text _text;
        private NumberAnimator _numberAnimator;
        public void Update()
        {
            _numberAnimator?.Update();
            // Before initialization the ?. chain yields null, which clears the text.
            _text.text = _numberAnimator?.CurrentValue.ToString("n0");
        }

        public void InitializeValue(int money)
        {
            _numberAnimator = new NumberAnimator();
            _numberAnimator.InitializeValue(money);
            _text.text = _numberAnimator.CurrentValue.ToString("n0");
        }
        
        public void UpdateValue(int money)
        {
            _numberAnimator.UpdateValue(money);
        }
    }
}
