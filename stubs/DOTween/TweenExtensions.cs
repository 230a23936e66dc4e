// Stand-in for DG.Tweening's TweenSettingsExtensions (chained settings) and TweenExtensions (control); a null or killed tween is ignored, as DOTween does.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.easeType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active)
            {
                t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
                t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active)
                t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onRewind = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete && t.loops >= 0 && !t.isComplete)
                t.Goto(t.loops);
            t.active = false;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
                t.isPlaying = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.active)
                return;
            t.isBackwards = false;
            if (!t.isComplete)
                t.isPlaying = true;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active)
                return;
            t.isBackwards = true;
            if (t.progress > 0.0)
                t.isPlaying = true;
        }

        /// <summary>
        /// includeDelay is ignored because these tweens have no start delay; DOTween's Rewind can
        /// also rewind one.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active)
                return;
            t.isPlaying = false;
            if (t.progress > 0.0)
            {
                t.progress = 0.0;
                t.Render();
                t.Call(t.onRewind);
            }
        }
    }
}
