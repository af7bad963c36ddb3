// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (WaitForSeconds, AsyncOperation, ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine just returns null here, whereas Unity throws a
            // NullReferenceException.
            if (routine == null) return null;
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.timeAsDouble + time }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double waitUntil;
        internal int waitFrame;
        internal bool done;
        internal void Stop() { done = true; Engine.coroutines.Remove(this); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Real time here is the unscaled frame clock (Time.realtimeSinceStartupAsDouble).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartupAsDouble + waitTime;
                if (Time.realtimeSinceStartupAsDouble < until - 1e-6) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
        protected internal void Finish() { isDone = true; }
    }
}
