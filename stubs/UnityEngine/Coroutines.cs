// Stand-in for Unity's coroutine types: Coroutine, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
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
                    if (waitFor is CustomYieldInstruction custom && custom.keepWaiting) return;
                    if (waitFor is AsyncOperation op && !op.isDone) return;
                    if (waitFor is WaitForSecondsRealtime && Time.unscaledTimeD + 1e-6 < resumeAt) return;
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
                if (y is Coroutine || y is CustomYieldInstruction || y is AsyncOperation) waitFor = y;
                else if (y is WaitForSeconds w) { waitFor = w; resumeAt = Time.timeD + w.seconds; }
                else if (y is WaitForSecondsRealtime r) { waitFor = r; resumeAt = Time.unscaledTimeD + r.seconds; }
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
