// Stand-in for Unity's coroutine types: Coroutine, WaitForSeconds and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int lastFrame = -1;
        internal bool done;

        internal void Stop() { done = true; stack.Clear(); }

        // Runs until the next yield that must wait; returns when waiting or finished.
        internal void Advance()
        {
            lastFrame = Time.frameCount;
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
                if (waitFor != null)
                {
                    if (waitFor is Coroutine other && !other.done) return;
                    if (waitFor is AsyncOperation op && !op.isDone) return;
                    if (waitFor is WaitForSeconds && Time.timeD + 1e-6 < resumeAt) return;
                    waitFor = null;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is Coroutine || y is AsyncOperation) waitFor = y;
                else if (y is WaitForSeconds w) { waitFor = w; resumeAt = Time.timeD + w.seconds; }
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
