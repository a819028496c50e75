// Stand-in for Unity's coroutines and yield instructions, and for its calls of messages by name (found by reflection at any access level).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 in this stub, while Unity also reports values in between and holds at 0.9
        /// while allowSceneActivation is false.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Fixed, EndOfFrame }
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string method;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait phase;
        float resumeAt = float.MinValue;
        object waitingOn;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        internal bool Ready(Wait now)
        {
            if (done || now != phase) return false;
            if (phase == Wait.Frame && Time.frameCount <= yieldFrame) return false;
            if (Time.time < resumeAt) return false;
            if (waitingOn is Coroutine c && !c.done) return false;
            if (waitingOn is AsyncOperation op && !op.isDone) return false;
            if (waitingOn is IYieldable y && !y.Finished) return false;
            return true;
        }

        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Messages.Report(e); Stop(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { stack.Push(nested); continue; }
                SetWait(cur);
                return;
            }
        }

        void SetWait(object cur)
        {
            yieldFrame = Time.frameCount;
            resumeAt = float.MinValue;
            waitingOn = null;
            phase = Wait.Frame;
            if (cur is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
            else if (cur is WaitForFixedUpdate) phase = Wait.Fixed;
            else if (cur is WaitForEndOfFrame) { phase = Wait.EndOfFrame; yieldFrame = Time.frameCount - 1; }
            else if (cur is CustomYieldInstruction cy) stack.Push(cy);
            else waitingOn = cur;
        }
    }

    /// <summary>Something a coroutine can wait on until it is finished (WWW, an HTTP request).</summary>
    public interface IYieldable { bool Finished { get; } }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    foreach (var cand in t.GetMethods(Flags))
                        if (cand.Name == name && cand.GetParameters().Length <= 1 && !cand.IsGenericMethodDefinition) { m = cand; break; }
                cache[(type, name)] = m;
                return m;
            }
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null) args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                else if (pt.IsInstanceOfType(arg)) args = new[] { arg };
                else args = new[] { Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture) };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>Calls the named message on the target if it has it; an IEnumerator it returns is started as a coroutine.</summary>
        internal static bool Call(object target, string name, object arg, bool startCoroutine)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return false;
            object result = Invoke(target, m, arg);
            if (startCoroutine && result is IEnumerator e && target is MonoBehaviour mb && !mb.destroyed)
            {
                mb.StartCoroutine(e).method = name;
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Engine.Errors.Add(e);
            Debug.LogException(e);
        }
    }
}
