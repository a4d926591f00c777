/*
 * Shows a short round-result message by passing a randomly picked string to a TextAnimator. Each
 * Trigger method maps to one FeedbackTextType. GetFeedbackText then takes a random entry from the
 * Inspector list that matches that type.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RalriNex.Extensions;
using RalriNex.Packages.TextAnimator;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
    
namespace RalriNex.Views.Elements
{
    public class FeedbackTextElement : MonoBehaviour
    {
        [SerializeField] private TextAnimator _greetingTextAnimator;

        [SerializeField] private bool _preferLocalizationFirst;
        
        /// <summary>
        /// These defaults apply to newly added components; values saved in the Inspector on
        /// existing components replace them.
        /// </summary>
        [SerializeField] private  List<string> _greetingTexts = new List<string> { "AMAZING!", "PERFECT!", "GREAT!", "COOL!" };
        [SerializeField] private  List<string> _failTexts = new List<string> { "AUCH!" };
        [SerializeField] private  List<string> _almostPerfectTexts = new List<string> { "SO CLOSE!" };

        [SerializeField] private List<string> _greetingLocalizationKeys = new List<string>
        {
            "AmazingFeedback",
            "PerfectFeedback",
            "GreatFeedback",
            "CoolFeedback",
            "RelaxingFeedback",
        };
        
        [SerializeField] private List<string> _upsettingLocalizationKeys = new List<string>
        {
            "AuchFeedback",
            "SoCloseFeedback",
        };

        public void TriggerGreetingText()
        {
            // One animator shows all three kinds of message, so each new trigger replaces the text
            // currently shown.
            _greetingTextAnimator.AnimateText(GetFeedbackText(FeedbackTextType.Perfect));
        }
        
        public void TriggerUpsettingText()
        {
            _greetingTextAnimator.AnimateText(GetFeedbackText(FeedbackTextType.Fail));
        }

        public void TriggerAlmostPerfect()
        {
            _greetingTextAnimator.AnimateText(GetFeedbackText(FeedbackTextType.AlmostPerfect));
        }

        //Methods
        private string GetFeedbackText(FeedbackTextType type)
        {
            // Any FeedbackTextType without a case here throws ArgumentException, so a new type
            // needs its own case and list.
            switch (type)
            {
                case FeedbackTextType.Perfect:
                    return _greetingTexts.GetRandomElement();

                case FeedbackTextType.AlmostPerfect:
                    return _almostPerfectTexts.GetRandomElement();

                case FeedbackTextType.Fail:
                    return _failTexts.GetRandomElement();

                default:
                    throw new ArgumentException();
            }
        }
    }
}
