// Stand-in for DOTween: the shortcuts on Transform, SpriteRenderer and Component that start tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.position, t => target.position = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 1, endValue, duration);
        }

        // Moves along x (axis 0) or y (axis 1) alone.
        private static Tweener DOMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Start(new Tweener(), target, duration, () => from = axis == 0 ? target.position.x : target.position.y, t =>
            {
                Vector3 p = target.position;
                float value = from + (endValue - from) * t;
                if (axis == 0)
                    p.x = value;
                else
                    p.y = value;
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.localPosition, t => target.localPosition = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.localEulerAngles, t => target.localEulerAngles = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.localScale, t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        // Moves to endValue while jumping numJumps times, jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(new Sequence(), target, duration, () => from = target.position, t =>
            {
                Vector3 p = Vector3.LerpUnclamped(from, endValue, t);
                // Here a numJumps below 1 gives a flat move, whereas DOTween's DOJump raises it to
                // 1.
                p.y += jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * t * numJumps));
                target.position = p;
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.color, t => target.color = Color.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Start(new Tweener(), target, duration, () => from = target.color, t =>
            {
                Color c = from;
                c.a = from.a + (endValue - from.a) * t;
                target.color = c;
            });
        }

        // Kills the tweens whose target is this very object.
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                // Only the target is compared here, whereas DOTween's DOKill also kills tweens
                // whose id is this object.
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }
    }
}
