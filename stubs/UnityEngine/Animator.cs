// Stand-in for UnityEngine.Animator: states with a length and animation events, read from data/Animations.json.
// A trigger enters the state of its name; as a state plays, each event calls its method on every script of the object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length;
        public float normalizedTime;
        public bool IsName(string name) { return stateName == name || "Base Layer." + stateName == name; }
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string function { get; set; }
        public int? intParameter { get; set; }
        public float? floatParameter { get; set; }
        public string stringParameter { get; set; }
        internal object Argument { get { return (object)intParameter ?? (object)floatParameter ?? stringParameter; } }
    }

    public class AnimationState
    {
        public float length { get; set; } = 1f;
        public bool loop { get; set; }
        public string next { get; set; }
        public List<AnimationEvent> events { get; set; } = new List<AnimationEvent>();
    }

    public class AnimatorController
    {
        public string @default { get; set; } = "Idle";
        public Dictionary<string, AnimationState> states { get; set; } = new Dictionary<string, AnimationState>();
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static Dictionary<string, AnimatorController> controllers;

        /// <summary>The name of this object's controller in data/Animations.json (the host sets it, as the inspector would).</summary>
        public string controllerName;
        public float speed = 1f;
        string state;
        float stateTime;
        string pending;
        bool entered;
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            lock (names) names[(int)h] = name;
            return (int)h;
        }
        static string NameOf(int hash) { lock (names) return names.TryGetValue(hash, out var n) ? n : null; }

        internal static void ResetClips() { controllers = null; }
        AnimatorController Controller
        {
            get
            {
                if (controllers == null)
                {
                    string path = Engine.DataPath("Animations.json");
                    controllers = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, AnimatorController>>(File.ReadAllText(path))
                        : new Dictionary<string, AnimatorController>();
                }
                return controllerName != null && controllers.TryGetValue(controllerName, out var c) ? c : null;
            }
        }

        /// <summary>
        /// A trigger in this stub jumps straight into the state of the same name, and is dropped if
        /// no such state exists. In Unity a trigger is a parameter that the controller's
        /// transitions read.
        /// </summary>
        public void SetTrigger(string name) { if (Controller != null && Controller.states.ContainsKey(name)) pending = name; }
        /// <summary>
        /// An id is found only if StringToHash turned its name into it earlier in this process. Any
        /// other id is silently ignored in this stub, unlike Unity, which accepts any id.
        /// </summary>
        public void SetTrigger(int id) { var n = NameOf(id); if (n != null) SetTrigger(n); }
        public void ResetTrigger(string name) { if (pending == name) pending = null; }
        public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
        public void Play(string name) { pending = null; Enter(name); }
        public void Play(int id) { Play(NameOf(id)); }
        /// <summary>
        /// In this stub, layer and normalizedTime are ignored and the state always starts from time
        /// 0. Unity starts the state at the given normalized time.
        /// </summary>
        public void Play(string name, int layer, float normalizedTime) { Play(name); }
        /// <summary>
        /// In this stub, these parameters are only stored and read back. They never change which
        /// state plays, unlike Unity, where parameters drive transitions.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(StringToHash(name), out var v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void Rebind() { state = null; pending = null; entered = false; }

        /// <summary>The state playing now (host-facing).</summary>
        public string CurrentState { get { EnsureState(); return state; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            EnsureState();
            var s = StateData(state);
            // A looping state wraps stateTime in this stub, so normalizedTime stays below 1. In
            // Unity it keeps growing, and its whole part counts the loops.
            return new AnimatorStateInfo { stateName = state, length = s?.length ?? 0f, normalizedTime = s == null || s.length <= 0 ? 0f : stateTime / s.length };
        }

        AnimationState StateData(string name)
        {
            var c = Controller;
            return c != null && name != null && c.states.TryGetValue(name, out var s) ? s : null;
        }
        void EnsureState() { if (state == null && Controller != null) { state = Controller.@default; stateTime = 0; entered = false; } }

        void Enter(string name)
        {
            state = name;
            stateTime = 0f;
            entered = false;
        }

        internal void Tick(float dt)
        {
            EnsureState();
            if (pending != null) { Enter(pending); pending = null; }
            var s = StateData(state);
            if (s == null) return;
            float from = entered ? stateTime : -1f;
            entered = true;
            stateTime += dt * speed;
            string playing = state;
            Fire(s, from, stateTime);
            if (state != playing || pending != null) return;
            if (stateTime >= s.length && s.length > 0)
            {
                if (s.loop)
                {
                    stateTime -= s.length;
                    entered = true;
                    Fire(s, -1f, stateTime);
                }
                else if (s.next != null) { Enter(s.next); }
                else stateTime = s.length;
            }
        }

        void Fire(AnimationState s, float from, float to)
        {
            string playing = state;
            foreach (var e in s.events.Where(e => e.time > from && e.time <= to).ToArray())
            {
                if (state != playing || stateTime < from) return;
                foreach (var mb in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && gameObject.activeInHierarchy) Messages.Call(mb, e.function, e.Argument, true);
            }
        }
    }
}
