// Stands in for DOTween's ShortcutExtensions: tweens of Transform and SpriteRenderer values
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Returns nothing and takes no complete flag here, whereas DOTween's DOKill returns the
        /// number of tweens it killed and can complete them first.
        /// </summary>
        public static void DOKill(this Component target)
        {
            foreach (Tween tween in DOTween.tweens)
            {
                if (tween.target == (object)target)
                {
                    tween.killed = true;
                }
            }
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale, eased => target.localScale = Vector3.Lerp(start, endValue, eased));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.localPosition.x, eased =>
            {
                Vector3 position = target.localPosition;
                position.x = start + (endValue - start) * eased;
                target.localPosition = position;
            });
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration)
        {
            List<Vector3> points = new List<Vector3>();
            float totalLength = 0;
            return new Tweener(target, duration, () =>
            {
                points.Add(target.localPosition);
                points.AddRange(path);
                for (int i = 1; i < points.Count; i++)
                {
                    totalLength += Vector3.Distance(points[i - 1], points[i]);
                }
            }, eased =>
            {
                float distance = eased * totalLength;
                for (int i = 1; i < points.Count; i++)
                {
                    float length = Vector3.Distance(points[i - 1], points[i]);
                    if (distance <= length || i == points.Count - 1)
                    {
                        target.localPosition = Vector3.Lerp(points[i - 1], points[i], length > 0 ? distance / length : 1);
                        return;
                    }
                    distance -= length;
                }
            });
        }

        /// <summary>
        /// The mode argument is ignored in this stub; DOTween honours it.
        /// </summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode)
        {
            float last = 0;
            return new Tweener(target, duration, () => last = 0, eased =>
            {
                target.localRotation = Quaternion.Euler(byValue * (eased - last)) * target.localRotation;
                last = eased;
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color, eased => target.color = Color.Lerp(start, endValue, eased));
        }
    }
}
