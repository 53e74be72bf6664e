// Stand-in of the game engine (Unity): the Animator (parameters, a current state whose normalized time runs
// with time, transitions on parameters or exit time), AnimatorStateInfo, StateMachineBehaviour, and the
// legacy Animation component. Nothing is posed: the host gives each animator its states and transitions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_fNormalizedTime, m_fLength;
        internal int m_iTagHash;
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_iTagHash; }
        /// <summary>Time in the state over its length: the integer part counts the loops done.</summary>
        public float normalizedTime { get { return m_fNormalizedTime; } }
        public float length { get { return m_fLength; } }
        public int tagHash { get { return m_iTagHash; } }
        public int shortNameHash { get { return Animator.StringToHash(m_name); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_name); } }
    }

    /// <summary>Script on an animator state: told when the state is entered, updated and left.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Legacy animation component; the code only looks it up.</summary>
    public sealed class Animation : Behaviour { }

    public class Animator : Behaviour
    {
        [Serializable] internal class State { public string name = ""; public float length = 1f; public int tagHash; public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); }
        [Serializable] internal class Param { public int hash; public float value; public bool trigger; }
        [Serializable] internal class Condition { public int hash; public string op; public float threshold; }
        [Serializable] internal class Transition { public string from, to; public List<Condition> conditions = new List<Condition>(); }

        List<State> m_states = new List<State>();
        List<Transition> m_transitions = new List<Transition>();
        List<Param> m_params = new List<Param>();
        int m_iCurrent;
        float m_fTime;
        public float speed = 1f;

        // ---- hashes ----
        static uint[] s_crc;
        /// <summary>The CRC-32 of the name, as the engine hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            if (s_crc == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[i] = c; }
                s_crc = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) crc = s_crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        // ---- parameters ----
        Param Get(int hash, bool create)
        {
            Param p = m_params.FirstOrDefault(x => x.hash == hash);
            if (p == null && create) m_params.Add(p = new Param { hash = hash });
            return p;
        }
        float Value(int hash) { Param p = Get(hash, false); return p == null ? 0f : p.value; }
        void Set(int hash, float v, bool trigger = false) { Param p = Get(hash, true); p.value = v; p.trigger |= trigger; }

        public void SetBool(string name, bool value) { Set(StringToHash(name), value ? 1 : 0); }
        public void SetBool(int id, bool value) { Set(id, value ? 1 : 0); }
        public bool GetBool(string name) { return Value(StringToHash(name)) != 0; }
        public bool GetBool(int id) { return Value(id) != 0; }
        public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
        public void SetFloat(int id, float value) { Set(id, value); }
        public float GetFloat(string name) { return Value(StringToHash(name)); }
        public float GetFloat(int id) { return Value(id); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
        public void SetInteger(int id, int value) { Set(id, value); }
        public int GetInteger(string name) { return (int)Value(StringToHash(name)); }
        public int GetInteger(int id) { return (int)Value(id); }
        public void SetTrigger(string name) { Set(StringToHash(name), 1, true); }
        public void SetTrigger(int id) { Set(id, 1, true); }
        public void ResetTrigger(string name) { Set(StringToHash(name), 0, true); }
        public void ResetTrigger(int id) { Set(id, 0, true); }

        // ---- states ----
        static readonly State s_none = new State();
        State Current { get { return m_iCurrent < m_states.Count ? m_states[m_iCurrent] : s_none; } }

        /// <summary>The current state of the (only) layer.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current;
            return new AnimatorStateInfo { m_name = s.name, m_fLength = s.length, m_iTagHash = s.tagHash, m_fNormalizedTime = m_fTime / Math.Max(1e-6f, s.length) };
        }

        /// <summary>Enters the named state from its start.</summary>
        public void Play(string stateName)
        {
            int i = m_states.FindIndex(s => s.name == stateName || "Base Layer." + s.name == stateName);
            if (i < 0) Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
            else Enter(i);
        }

        void Enter(int index)
        {
            AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in Current.behaviours.ToList()) b.OnStateExit(this, old, 0);
            m_iCurrent = index; m_fTime = 0f;
            AnimatorStateInfo now = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in Current.behaviours.ToList()) b.OnStateEnter(this, now, 0);
        }

        /// <summary>An animator (re)enabled starts again from its default state.</summary>
        void OnEnable() { m_iCurrent = 0; m_fTime = 0f; }

        /// <summary>Runs state time, then takes the first transition whose conditions hold (any-state ones first).</summary>
        internal override void EngineUpdate(float dt)
        {
            if (!enabled) return;
            m_fTime += dt * speed;
            float nt = m_fTime / Math.Max(1e-6f, Current.length);
            foreach (Transition t in m_transitions.Where(x => x.from == null).Concat(m_transitions.Where(x => x.from != null)))
            {
                if (t.from != null ? t.from != Current.name : t.to == Current.name) continue;
                if (!t.conditions.All(c => Holds(c, nt))) continue;
                foreach (Condition c in t.conditions) { Param p = Get(c.hash, false); if (p != null && p.trigger && c.op == "if") p.value = 0; }
                Enter(m_states.FindIndex(s => s.name == t.to));
                break;
            }
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in Current.behaviours.ToList()) b.OnStateUpdate(this, info, 0);
        }

        bool Holds(Condition c, float normalizedTime)
        {
            float v = c.op == "exit" ? normalizedTime : Value(c.hash);
            switch (c.op)
            {
                case "if": return v != 0;
                case "ifnot": return v == 0;
                case ">": return v > c.threshold;
                case "<": return v < c.threshold;
                case "==": return v == c.threshold;
                case "!=": return v != c.threshold;
                default: return v >= c.threshold;
            }
        }

        // ---- host side: the controller the engine would load ----
        /// <summary>Adds a state with its length in seconds and tag; the first state added is the default one.</summary>
        public void AddState(string name, float length = 1f, string tag = null)
        {
            m_states.Add(new State { name = name, length = length, tagHash = StringToHash(tag ?? "") });
        }
        /// <summary>Adds a transition from a state (null or "Any" for any state) taken when all conditions hold:
        /// "p" (bool true or trigger set, the trigger is used up), "!p" (false), "p&gt;v", "p&lt;v", "p==v", "p!=v"
        /// (float or int), "exit" or "exit&gt;=v" (normalized time reached v, 1 by default). No condition means "exit".</summary>
        public void AddTransition(string from, string to, params string[] conditions)
        {
            if (!m_states.Any(s => s.name == to)) throw new ArgumentException("No state " + to);
            var t = new Transition { from = from == "Any" ? null : from, to = to };
            foreach (string c in conditions.Length == 0 ? new[] { "exit" } : conditions) t.conditions.Add(Parse(c.Replace(" ", "")));
            m_transitions.Add(t);
        }
        static Condition Parse(string c)
        {
            if (c.StartsWith("exit")) return new Condition { op = "exit", threshold = c.Length > 6 ? float.Parse(c.Substring(6), CultureInfo.InvariantCulture) : 1f };
            foreach (string op in new[] { "==", "!=", ">", "<" })
            {
                int i = c.IndexOf(op, StringComparison.Ordinal);
                if (i > 0) return new Condition { hash = StringToHash(c.Substring(0, i)), op = op, threshold = float.Parse(c.Substring(i + op.Length), CultureInfo.InvariantCulture) };
            }
            return c.StartsWith("!") ? new Condition { hash = StringToHash(c.Substring(1)), op = "ifnot" } : new Condition { hash = StringToHash(c), op = "if" };
        }
        /// <summary>Attaches a state machine behaviour to a state.</summary>
        public void AddBehaviour(string state, StateMachineBehaviour behaviour) { m_states.First(s => s.name == state).behaviours.Add(behaviour); }
        /// <summary>The name of the current state ("" before any state is added).</summary>
        public string CurrentStateName { get { return Current.name; } }
    }
}
