// Stand-in for the DOTween package: a float tween from a getter's value to an end value, linear over
// its duration after its delay, advanced every frame by a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class Tweener
    {
        internal DOGetter<float> getter;
        internal DOSetter<float> setter;
        internal float startValue, endValue, duration, delay, elapsed;
        internal bool started;

        /// <summary>Advances the tween; true once it has reached its end value.</summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return false;
            if (!started)
            {
                started = true;
                startValue = getter();
            }
            var t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
            setter(Mathf.Lerp(startValue, endValue, t));
            return t >= 1f;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static Runner runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new Tweener { getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(tween);
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
            return tween;
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                tweens.RemoveAll(tween => tween.Step(Time.deltaTime));
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tweener
        {
            tween.delay = delay;
            return tween;
        }
    }
}
