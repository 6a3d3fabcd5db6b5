// Replacement for the HOTween plugin (Holoville.HOTween): tweens a named Vector3 property or field of a target
// from its value at the start to the end value over the duration in scaled game time, one step each frame,
// from a hidden object of its own kept across loads, and calls the completion callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core { public class ABSTweenComponent { } }

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad }

    public class TweenEvent
    {
        public object[] parms { get; internal set; }
        public Tweener tween { get; internal set; }
    }

    public static class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent data);
    }

    public class TweenParms
    {
        internal readonly List<(string name, object end)> props = new List<(string, object)>();
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;
        internal EaseType ease = EaseType.Linear;
        public TweenParms Prop(string name, object endValue) { props.Add((name, endValue)); return this; }
        /// <summary>
        /// The ease is stored but never read, so every tween here is linear, where HOTween applies
        /// the chosen easing curve.
        /// </summary>
        public TweenParms Ease(EaseType type) { ease = type; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] parms) { onCompleteWParms = callback; completeParms = parms; return this; }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal TweenParms parms;
        internal (Func<object> get, Action<object> set, object start, object end)[] values;
        public bool isComplete { get; internal set; }
        public void Kill() => isComplete = true;
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static Runner runner;

        public static void Init() { if (runner == null) { tweens.Clear(); var go = new GameObject("HOTween"); UnityEngine.Object.DontDestroyOnLoad(go); runner = go.AddComponent<Runner>(); } }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Init();
            var tween = new Tweener { target = target, duration = duration, parms = parms };
            tween.values = parms.props.Select(p => Accessor(target, p.name, p.end)).ToArray();
            tweens.Add(tween);
            return tween;
        }

        public static int Kill(object target) => tweens.RemoveAll(t => t.target == target);

        static (Func<object>, Action<object>, object, object) Accessor(object target, string name, object end)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = target.GetType().GetProperty(name, flags);
            FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
            Func<object> get = p != null ? () => p.GetValue(target) : () => f.GetValue(target);
            Action<object> set = p != null ? v => p.SetValue(target, v) : v => f.SetValue(target, v);
            return (get, set, get(), end);
        }

        /// <summary>
        /// Vector2, Vector3, float and Color are interpolated; any other type keeps its start value
        /// and jumps to the end value on the last step, where HOTween interpolates more types.
        /// </summary>
        static object Lerp(object a, object b, float t) => a switch
        {
            Vector3 v => Vector3.LerpUnclamped(v, (Vector3)b, t),
            Vector2 v => (Vector2)Vector3.LerpUnclamped(v, (Vector2)b, t),
            float v => v + ((float)b - v) * t,
            Color c => new Color(c.r + (((Color)b).r - c.r) * t, c.g + (((Color)b).g - c.g) * t, c.b + (((Color)b).b - c.b) * t, c.a + (((Color)b).a - c.a) * t),
            _ => t >= 1 ? b : a
        };

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tweener t in tweens.ToList())
                {
                    if (t.isComplete || (t.target is UnityEngine.Object o && o == null)) { tweens.Remove(t); continue; }
                    t.elapsed += Time.deltaTime;
                    float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                    foreach (var v in t.values) v.set(Lerp(v.start, v.end, k));
                    if (k < 1) continue;
                    t.isComplete = true;
                    tweens.Remove(t);
                    t.parms.onComplete?.Invoke();
                    t.parms.onCompleteWParms?.Invoke(new TweenEvent { parms = t.parms.completeParms, tween = t });
                }
            }
        }
    }
}
