// Stand-in for the DOTween tweening library (DG.Tweening, not the real library): every tween
// completes at once when created, its end value applied, and OnComplete runs as soon as it is attached.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween { }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        /// <summary>No rotation is kept; the page code only uses From tweens, which end where they began.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener();
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>Sets the text to endValue at once.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            target.text = endValue;
            return new Tweener();
        }

        /// <summary>Sets the color's alpha to endValue at once.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Color c = target.color;
            c.a = endValue;
            target.color = c;
            return new Tweener();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { return t; }
        public static T From<T>(this T t) where T : Tweener { return t; }

        /// <summary>The tween is already complete, so the action runs now.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (action != null) action();
            return t;
        }
    }
}
