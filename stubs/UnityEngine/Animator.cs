// Stand-in for the engine (UnityEngine): Animator without clips. It records the state played (each state lasts 1 s), the
// triggers set and the parameters; AnimatorStateInfo reports the current state and how far it has played.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash, fullPathHash;
        public float normalizedTime, length;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == shortNameHash || h == fullPathHash; }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
        int _state;
        float _playTime = Time.time, _startNormalized;

        public float speed { get; set; } = 1f;
        /// <summary>Host: the name of the state last played ("" before any), and every trigger set, in order.</summary>
        public string HostStateName { get { string n; return _names.TryGetValue(_state, out n) ? n : (_state == 0 ? "" : _state.ToString()); } }
        public readonly List<string> HostTriggers = new List<string>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                int hash = (int)h;
                _names[hash] = name;
                return hash;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateNameHash == _state) return;
            _state = stateNameHash;
            _playTime = Time.time;
            _startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string n;
            return new AnimatorStateInfo
            {
                shortNameHash = _state,
                fullPathHash = _names.TryGetValue(_state, out n) ? StringToHash("Base Layer." + n) : _state,
                length = 1f,
                normalizedTime = _startNormalized + (Time.time - _playTime) * speed,
            };
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { string n; HostTriggers.Add(_names.TryGetValue(id, out n) ? n : id.ToString()); }
        public void SetFloat(string name, float value) { _floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { _floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return _floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { _bools[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { _ints[StringToHash(name)] = value; }
    }
}
