// Stand-in for DOTween (DG.Tweening.Core): the live tweens, advanced from the hidden "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        public static void Add(Tween tween)
        {
            if (_component == null)
            {
                _tweens.Clear();
                var host = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(host);
                _component = host.AddComponent<DOTweenComponent>();
            }

            tween.CreatedFrame = Time.frameCount;
            _tweens.Add(tween);
        }

        public static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        public static void Clear(DOTweenComponent component)
        {
            if (component == _component)
            {
                _tweens.Clear();
            }
        }

        public static List<Tween> FindByTarget(object target)
        {
            var found = new List<Tween>();
            foreach (var tween in _tweens)
            {
                // Only the target reference is matched, unlike DOTween, which also matches an id
                // set with SetId.
                if (tween.Active && target != null && ReferenceEquals(tween.Target, target))
                {
                    found.Add(tween);
                }
            }

            return found;
        }

        public static void Update(UpdateType updateType, float deltaTime, float unscaledDeltaTime)
        {
            var frame = Time.frameCount;
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.Active && tween.UpdateType == updateType && tween.CreatedFrame < frame)
                {
                    try
                    {
                        tween.Advance(tween.IsIndependentUpdate ? unscaledDeltaTime : deltaTime);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("DOTween: a tween's getter or setter threw; the tween is killed: " + e.Message);
                        tween.Kill();
                    }
                }
            }
        }
    }
}
