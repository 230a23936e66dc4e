// Stand-in for DG.Tweening's ShortcutExtensions: the transform tweens the game creates (local move on one axis, rotate, scale).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, target.localPosition.x, endValue, duration, snapping, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, target.localPosition.y, endValue, duration, snapping, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, target.localPosition.z, endValue, duration, snapping, v =>
            {
                Vector3 p = target.localPosition;
                p.z = v;
                target.localPosition = p;
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, target.eulerAngles, endValue, duration, q => target.rotation = q);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, target.localEulerAngles, endValue, duration, q => target.localRotation = q);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, target.localScale, Vector3.one * endValue, duration, v => target.localScale = v);
        }

        static Tweener Axis(Transform target, float start, float end, float duration, bool snapping, Action<float> set)
        {
            return new Tweener(target, new Vector3(start, 0f, 0f), new Vector3(end, 0f, 0f), duration,
                v => set(snapping ? (float)Math.Round(v.x) : v.x));
        }

        // As DOTween's Fast mode (the only one the game uses; the others go as Fast): Euler angles are interpolated the short
        // way round on each axis.
        static Tweener Rotate(Transform target, Vector3 start, Vector3 end, float duration, Action<Quaternion> set)
        {
            // The change is fixed from the rotation read at this call, whereas DOTween reads the
            // start value when the tween starts playing, which differs for a tween that is delayed
            // or queued.
            Vector3 change = end - start;
            change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            return new Tweener(target, start, start + change, duration, v => set(Quaternion.Euler(v)));
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
                delta -= 360f;
            else if (delta < -180f)
                delta += 360f;
            return delta;
        }
    }
}
