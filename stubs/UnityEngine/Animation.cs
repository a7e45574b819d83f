// Stand-in for the Unity engine (not the engine): animation states that keep time, with no poses.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public sealed class AnimationState
    {
        public string name;
        public float length, time, speed = 1f, weight;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public float normalizedTime { get { return time / length; } }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public WrapMode wrapMode;

        /// <summary>Host part: adds a clip by name with its length and wrap mode.</summary>
        public void AddClip(string clipName, float length, WrapMode mode = WrapMode.Default)
        {
            states.Add(new AnimationState { name = clipName, length = length, wrapMode = mode });
        }

        /// <summary>Host part: the names of the states that are playing.</summary>
        public string[] PlayingClips { get { return states.FindAll(s => s.enabled).ConvertAll(s => s.name).ToArray(); } }

        public AnimationState this[string stateName] { get { return states.Find(s => s.name == stateName); } }

        public bool IsPlaying(string stateName) { AnimationState s = this[stateName]; return s != null && s.enabled; }

        public void CrossFade(string stateName, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState target = this[stateName];
            if (target == null) { Debug.Log("The animation state " + stateName + " could not be played because it couldn't be found!"); return; }
            foreach (AnimationState s in states)
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.enabled = false;
            // fadeLength is ignored: the target jumps to full weight at once and the others stop,
            // unlike Unity, which blends the weights over fadeLength.
            if (!target.enabled) { target.time = 0; target.enabled = true; target.weight = 1f; }
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }
    }
}
