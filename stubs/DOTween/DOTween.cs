// Stands in for DOTween's DOTween class: the list of running tweens, ticked by the stand-in frame loop
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween itself declares many more eases, plus LoopType.Incremental and further RotateMode
    /// values; this stub declares only the members listed here.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad, OutCirc, OutCubic, InOutQuad }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { WorldAxisAdd }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(null, duration, () => start = getter(), eased => setter(start + (endValue - start) * eased));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static bool IsTweening(object target)
        {
            return tweens.Exists(tween => !tween.killed && tween.target == target);
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.TargetDestroyed)
                {
                    tween.killed = true;
                }
                else if (!tween.killed)
                {
                    tween.Update(deltaTime);
                }
            }
            tweens.RemoveAll(tween => tween.killed);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }
}
