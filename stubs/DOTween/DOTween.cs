// Stand-in for DG.Tweening's DOTween (Init, the live tween list) and its enums; tweens are stepped by the core once per frame.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    // DOTween's own numbering, so values set as numbers (as a Unity scene stores them) mean the same ease.
    public enum Ease
    {
        Unset = 0, Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, InQuad = 5, OutQuad = 6, InOutQuad = 7,
        OutCubic = 9, InOutCubic = 10, OutElastic = 24, InOutElastic = 25, OutBack = 27, OutBounce = 30, Flash = 32
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void EngineUpdate()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active)
                    t.Step();
            tweens.RemoveAll(t => !t.active);
        }

        internal static void EngineReset()
        {
            foreach (Tween t in tweens)
                t.active = false;
            tweens.Clear();
        }
    }
}
