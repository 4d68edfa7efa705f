// Stand-in for DOTween (DG.Tweening): the tweens, sequences, settings and Transform shortcuts that
// the game calls. Live tweens are advanced by Time.deltaTime on each engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    /// <summary>
    /// This stub has only ErrorsOnly, while DOTween's LogBehaviour also has Default and Verbose.
    /// </summary>
    public enum LogBehaviour { ErrorsOnly }

    /// <summary>
    /// Only three eases exist here, while DOTween's Ease has many more, such as Linear.
    /// </summary>
    public enum Ease { OutQuad, OutQuart, OutBack }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        private static readonly List<Tween> live = new List<Tween>();
        private static DOTweenComponent updater;

        /// <summary>
        /// This stub ignores all three arguments and only makes the updater object, while DOTween
        /// applies them as its recycling, safe-mode and logging settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            EnsureUpdater();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(getter, setter, endValue, duration, null, Tweener.Axis.All);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            EnsureUpdater();
            live.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            live.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in live.ToArray())
            {
                // A tween nested into a sequence during this loop is no longer live.
                if (live.Contains(tween) && tween.Step(deltaTime))
                {
                    live.Remove(tween);
                }
            }
        }

        private static void EnsureUpdater()
        {
            // A destroyed updater compares equal to null: its scene is gone, and so are its tweens.
            if (updater == null)
            {
                live.Clear();
                GameObject go = new GameObject("[DOTween]");
                updater = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative;
        private float elapsed;

        /// <summary>
        /// The length of one loop, or of all loops (infinite for -1).
        /// </summary>
        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops)
            {
                return duration;
            }
            return loops < 0 ? Mathf.Infinity : duration * loops;
        }

        /// <summary>
        /// Advances a live tween; true once it has finished or its target was destroyed.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (TargetDestroyed())
            {
                return true;
            }
            float from = elapsed;
            elapsed = Mathf.Min(elapsed + deltaTime, Duration());
            Goto(from, elapsed);
            return elapsed >= Duration();
        }

        /// <summary>
        /// Moves along the whole timeline, loop by loop, from one elapsed time to another (either
        /// way). A Yoyo loop of odd index runs backwards.
        /// </summary>
        internal void Goto(float from, float to)
        {
            if (duration <= 0)
            {
                ApplyRange(0, 0);
                return;
            }
            int step = to >= from ? 1 : -1;
            int last = Cycle(to);
            for (int c = Cycle(from); ; c += step)
            {
                float start = c * duration;
                float a = Mathf.Clamp(from - start, 0, duration);
                float b = Mathf.Clamp(to - start, 0, duration);
                if (loopType == LoopType.Yoyo && c % 2 == 1)
                {
                    a = duration - a;
                    b = duration - b;
                }
                ApplyRange(a, b);
                if (c == last)
                {
                    break;
                }
            }
        }

        private int Cycle(float time)
        {
            int c = Mathf.Max(0, (int)Mathf.Floor(time / duration));
            return loops > 0 ? Mathf.Min(c, loops - 1) : c;
        }

        /// <summary>
        /// Moves within one loop from position a to position b.
        /// </summary>
        internal abstract void ApplyRange(float a, float b);

        internal abstract bool TargetDestroyed();
    }

    public class Tweener : Tween
    {
        internal enum Axis { All, X, Y }

        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 change;
        private readonly Object target;
        private readonly Axis axis;
        internal bool shortestRotation;
        private bool started;
        private Vector3 startValue;
        private Vector3 endValue;

        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Object target, Axis axis)
        {
            this.getter = getter;
            this.setter = setter;
            change = endValue;
            this.duration = duration;
            this.target = target;
            this.axis = axis;
            DOTween.Add(this);
        }

        internal override void ApplyRange(float a, float b)
        {
            // The start value is read when the tween first runs, as DOTween does.
            if (!started)
            {
                started = true;
                startValue = getter();
                endValue = isRelative ? startValue + change : change;
                if (shortestRotation)
                {
                    endValue = new Vector3(Shortest(startValue.x, endValue.x), Shortest(startValue.y, endValue.y), Shortest(startValue.z, endValue.z));
                }
            }
            float t = EaseValue(duration > 0 ? b / duration : 1);
            Vector3 value = startValue + (endValue - startValue) * t;
            Vector3 current = axis == Axis.All ? value : getter();
            if (axis == Axis.X)
            {
                current.x = value.x;
            }
            else if (axis == Axis.Y)
            {
                current.y = value.y;
            }
            setter(current);
        }

        internal override bool TargetDestroyed()
        {
            return (object)target != null && target == null;
        }

        private static float Shortest(float from, float to)
        {
            float delta = (to - from) % 360;
            if (delta > 180)
            {
                delta -= 360;
            }
            else if (delta < -180)
            {
                delta += 360;
            }
            return from + delta;
        }

        private float EaseValue(float t)
        {
            switch (ease)
            {
                case Ease.OutQuart:
                    return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    t -= 1;
                    return t * t * ((overshoot + 1) * t + overshoot) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>
    /// A timeline of nested tweens. Its own ease is linear, as in DOTween.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private float lastInsertTime;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastInsertTime, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            // A nested tween is only moved by its sequence.
            DOTween.Remove(tween);
            tweens.Add(tween);
            starts.Add(atPosition);
            lastInsertTime = atPosition;
            duration = Mathf.Max(duration, atPosition + tween.Duration());
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastInsertTime = duration;
            duration += interval;
            return this;
        }

        internal override void ApplyRange(float a, float b)
        {
            // Only the tweens whose span the move touches are updated, in insertion order going
            // forwards and in reverse order going backwards.
            bool forward = b >= a;
            for (int k = 0; k < tweens.Count; k++)
            {
                int i = forward ? k : tweens.Count - 1 - k;
                float start = starts[i];
                float length = tweens[i].Duration();
                if (Mathf.Max(a, b) < start || Mathf.Min(a, b) > start + length)
                {
                    continue;
                }
                tweens[i].Goto(Mathf.Clamp(a - start, 0, length), Mathf.Clamp(b - start, 0, length));
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (Tween tween in tweens)
            {
                if (tween.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.position, x => target.position = x, endValue, duration, target, Tweener.Axis.All);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(() => target.position, x => target.position = x, new Vector3(endValue, 0, 0), duration, target, Tweener.Axis.X);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(() => target.position, x => target.position = x, new Vector3(0, endValue, 0), duration, target, Tweener.Axis.Y);
        }

        /// <summary>
        /// Euler angles, each axis turning the shortest way (DOTween's RotateMode.Fast).
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tweener = new Tweener(() => target.rotation.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration, target, Tweener.Axis.All);
            tweener.shortestRotation = true;
            return tweener;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localScale, x => target.localScale = x, endValue, duration, target, Tweener.Axis.All);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(() => target.localScale, x => target.localScale = x, new Vector3(0, endValue, 0), duration, target, Tweener.Axis.Y);
        }
    }
}
