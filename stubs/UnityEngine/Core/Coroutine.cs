// Stand-in for UnityEngine's coroutines: Coroutine, YieldInstruction, WaitForSeconds (scaled time), WaitForSecondsRealtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly IEnumerator first;
        internal readonly string methodName;
        internal bool done;
        float waitUntil = -1f;
        float waitUntilRealtime = -1f;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            first = routine;
            methodName = routine.GetType().Name;
            int start = methodName.IndexOf('<'), end = methodName.IndexOf('>');
            if (start >= 0 && end > start)
                methodName = methodName.Substring(start + 1, end - start - 1);
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine)
        {
            return ReferenceEquals(first, routine);
        }

        internal void Step()
        {
            if (done)
                return;
            if (waitUntil >= 0f && Time.time < waitUntil)
                return;
            if (waitUntilRealtime >= 0f && Time.realtimeSinceStartup < waitUntilRealtime)
                return;
            if (waitFor != null && !waitFor.done)
                return;
            waitUntil = waitUntilRealtime = -1f;
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    done = true;
                    return;
                }
                if (done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w)
                    waitUntil = Time.time + w.seconds;
                else if (current is WaitForSecondsRealtime r)
                    waitUntilRealtime = Time.realtimeSinceStartup + r.seconds;
                else if (current is Coroutine c)
                    waitFor = c;
                // Null, WaitForEndOfFrame and any other value all wait for this coroutine's next
                // Step, a frame later; Unity resumes WaitForEndOfFrame at the end of the same
                // frame.
                return;
            }
            done = true;
        }
    }
}
