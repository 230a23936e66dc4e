// Stand-in for DG.Tweening's Tween and Tweener: a transform value driven from start to end over engine time, with ease and loops.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal float duration;
        internal double progress;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onRewind;

        internal bool isComplete
        {
            get { return loops >= 0 && progress >= loops; }
        }

        internal abstract bool targetLost { get; }

        internal abstract void Apply(int loop, float eased);

        internal void Step()
        {
            if (targetLost)
            {
                active = false;
                return;
            }
            if (!isPlaying)
                return;
            float dt = isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            double step = duration > 0f ? (double)dt / duration : 1.0;
            Goto(isBackwards ? progress - step : progress + step);
        }

        // Moves to a point on the whole timeline (in loops), applies it, and fires OnComplete / OnRewind on arrival at an end.
        internal void Goto(double to)
        {
            bool wasComplete = isComplete;
            bool wasAtStart = progress <= 0.0;
            if (loops >= 0 && to > loops)
                to = loops;
            if (to < 0.0)
                to = 0.0;
            progress = to;
            Render();
            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                Call(onComplete);
                if (active && autoKill && isComplete)
                    active = false;
            }
            else if (progress <= 0.0 && !wasAtStart)
            {
                isPlaying = false;
                Call(onRewind);
            }
        }

        internal void Render()
        {
            if (targetLost)
                return;
            int loop = (int)Math.Floor(progress);
            float frac = (float)(progress - loop);
            if (loop > 0 && frac <= 0f)
            {
                loop--;
                frac = 1f;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                frac = 1f - frac;
            Apply(loopType == LoopType.Incremental ? loop : 0, EaseManager.Evaluate(easeType, frac));
        }

        internal void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode: an error inside a tween callback is reported and the tween goes on.
                Engine.Report(e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Transform target;
        internal Vector3 startValue;
        internal Vector3 changeValue;
        internal Action<Vector3> setter;

        internal Tweener(Transform target, Vector3 startValue, Vector3 endValue, float duration, Action<Vector3> setter)
        {
            this.target = target;
            this.startValue = startValue;
            this.changeValue = endValue - startValue;
            this.duration = duration;
            this.setter = setter;
            DOTween.Add(this);
        }

        internal override bool targetLost
        {
            get { return target == null; }
        }

        internal override void Apply(int loop, float eased)
        {
            setter(startValue + changeValue * (loop + eased));
        }
    }
}
