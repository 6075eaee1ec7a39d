// Stand-in for DOTween's shortcut extensions (Transform moves and scale, Image and CanvasGroup fades, DOKill).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOMove and its other move shortcuts, which
        /// accept an optional one.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => new Tweener(() => target.position, v => target.position = v, endValue, duration, target);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => Tweener.Float(() => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => new Tweener(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Tweener.Float(() => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => new Tweener(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, target);

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Tweener.Float(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Tweener.Float(() => target.alpha, a => target.alpha = a, endValue, duration, target);

        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
