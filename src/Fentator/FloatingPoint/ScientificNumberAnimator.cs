/*
 * Animates a TextMeshProUGUI label from its current ScientificFloat to a target. A coroutine
 * hosted on the label adds a per-frame slice of the difference and re-renders through the chosen
 * formatter. Starting a new animation stops the running coroutine and continues from the partly
 * animated value. Completion callbacks go through the UpdateComplete event, which the coroutine
 * raises at the end and Dispose raises on demand.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Fentator.FloatingPoint{
    public class ScientificNumberAnimator : IDisposable {
        private event Action UpdateComplete;

        private MonoBehaviour Behaviour { get; set; }
        private ScientificFloatFormatter Formatter { get; set; }
        private Action<string> SetText { get; set; }
        private ScientificFloat Value { get; set; }
        private Coroutine _updateRoutine;

        public static readonly ScientificFloatFormatter DefaultFormatter = (value) => Extensions.Beautify(value, 2);
        
        /// <summary>
        /// The label also hosts the coroutines, and the first render happens through SetFormat.
        /// </summary>
        public ScientificNumberAnimator(TextMeshProUGUI text, ScientificFloat value, ScientificFloatFormatter formatter = null) 
        {
            Behaviour = text;
            SetText = (formattedNumber) => text.text = formattedNumber;
            Value = value;
            SetFormat(formatter ?? DefaultFormatter);
        }

        /// <summary>
        /// Sets the presentation of the number
        /// </summary>
        /// <param name="formatter">Formatter function</param>
        public void SetFormat(ScientificFloatFormatter formatter){
            Formatter = formatter;
            SetText(Formatter(Value));
        }

        /// <summary>
        /// Gets the value of the counter
        /// </summary>
        /// <returns></returns>
        public ScientificFloat GetValue(){
            return Value;
        }

        /// <summary>
        /// Animates number to another value
        /// </summary>
        /// <param name="to">Target value</param>
        /// <param name="timer">Animation duration</param>
        /// <param name="onComplete">Animation end function</param>
        public void UpdateValue(ScientificFloat to, float timer = .5f, Action onComplete = null) {
            ScientificFloat difference = to - Value;

            // The handler unsubscribes itself after one call. A handler from a stopped animation
            // stays subscribed, so it fires together with the newer one when that animation
            // completes.
            void OnUpdateComplete() {
                UpdateComplete -= OnUpdateComplete;
                onComplete?.Invoke();
            }
            UpdateComplete += OnUpdateComplete;

            if(_updateRoutine != null) Behaviour.StopCoroutine(_updateRoutine);
            _updateRoutine = Behaviour.StartCoroutine(Counter());

            IEnumerator Counter(){
                float duration = timer;
                while (timer > 0){
                    yield return null;
                    timer -= Time.deltaTime;
                    // Each frame adds difference × deltaTime / duration. A difference of 100 over
                    // 0.5 s with a 0.02 s frame adds 4.
                    ScientificFloat newChange = (difference * Time.deltaTime) / duration;
                    Value += newChange;
                    SetText(Formatter(Value));
                }
                // Snapping to the target removes the drift that builds up from summing slices. It
                // copies into a new instance, so the number a caller holds is not changed.
                Value = new ScientificFloat();
                Value.Prefix = to.Prefix;
                Value.Power = to.Power;
                SetText(Formatter(Value));
                // Cleared before the callbacks, so an animation that one of them starts keeps its
                // handle.
                _updateRoutine = null;
                UpdateComplete?.Invoke();
            }
        }

        /// <summary>
        /// Fires pending completion callbacks without stopping a running coroutine.
        /// </summary>
        public void Dispose() => UpdateComplete?.Invoke();
    }
}
