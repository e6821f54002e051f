// Stand-in for the engine (UnityEngine): Animator without clips. It records the state played (each state lasts 1 s) and the
// triggers set; AnimatorStateInfo reports the current state and how far it has played.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        int _state;
        float _playTime = Time.time, _startNormalized;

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
            return new AnimatorStateInfo
            {
                shortNameHash = _state,
                normalizedTime = _startNormalized + (Time.time - _playTime),
            };
        }

        public void SetTrigger(int id) { string n; HostTriggers.Add(_names.TryGetValue(id, out n) ? n : id.ToString()); }
        /// <summary>Nothing sets a float parameter, so every one reads 0.</summary>
        public float GetFloat(int id) { return 0f; }
    }
}
