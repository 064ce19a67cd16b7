// Stands in for DOTween's Tween, Tweener and Sequence: delays, loops, eases and completion over frames
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool killed;
        internal TweenCallback onComplete;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        internal virtual bool TargetDestroyed
        {
            get { return target is UnityEngine.Object unityObject && unityObject == null; }
        }

        internal abstract void Goto(float time);

        internal void Update(float deltaTime)
        {
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0)
                {
                    return;
                }
                deltaTime = -delay;
            }
            elapsed += deltaTime;
            bool complete = loops >= 0 && elapsed >= duration * loops;
            if (complete)
            {
                elapsed = duration * loops;
            }
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            float time = elapsed - loop * duration;
            if (complete && loop > 0)
            {
                loop--;
                time = duration;
            }
            Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - time : time);
            if (complete)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        bool started;

        internal Tweener(object target, float duration, Action begin, Action<float> apply) : base(target, duration)
        {
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Goto(float time)
        {
            if (!started)
            {
                started = true;
                begin();
            }
            apply(Evaluate(duration > 0 ? time / duration : 1));
        }

        float Evaluate(float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * x) - 1) / 2;
                case Ease.OutCirc: return Mathf.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(Tween tween, float offset)> children = new List<(Tween tween, float offset)>();

        internal Sequence() : base(null, 0)
        {
        }

        internal override bool TargetDestroyed
        {
            get { return children.Exists(child => child.tween.TargetDestroyed); }
        }

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            children.Add((tween, duration));
            duration += tween.duration;
            return this;
        }

        /// <summary>
        /// Children are driven only through Goto, so a child's own delay and onComplete never run
        /// here; in DOTween, a nested tween's OnComplete still fires.
        /// </summary>
        internal override void Goto(float time)
        {
            foreach ((Tween tween, float offset) in children)
            {
                if (time >= offset)
                {
                    tween.Goto(Mathf.Min(time - offset, tween.duration));
                }
            }
        }
    }
}
