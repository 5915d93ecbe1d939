// Part of the plain stand-in for the Unity engine: Animator playing host-given clips that send animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public string stringParameter;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string n) { return string.Equals(n, name, name == "Idle" ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal); }
    }

    public sealed class Animator : Behaviour
    {
        sealed class Clip { public float length; public bool loop; public AnimationEvent[] events; }

        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;           // clip playing; null = back in the default Idle state
        string cut;             // the clip another cut off before its end: it plays again from Idle while its bool is true
        bool playing;
        float clipTime, firedUpTo;

        public float speed = 1f;

        /// <summary>Host extra: a clip of this animator, started by SetBool(name, true) or Play(name).</summary>
        public void AddClip(string name, float length, bool loop, params AnimationEvent[] events)
        {
            var ev = (AnimationEvent[])events.Clone();
            Array.Sort(ev, (a, b) => a.time.CompareTo(b.time));
            clips[name] = new Clip { length = length, loop = loop, events = ev };
        }

        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out var old);
            bools[name] = value;
            // a bool still true starts its clip again once the animator is back in Idle
            if (value && (!old || state == null) && clips.ContainsKey(name)) Start(name, 0f);
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }

        public void Play(string stateName, int layer, float normalizedTime) { Start(stateName, normalizedTime); }

        void Start(string name, float normalizedTime)
        {
            if (playing && state != name && clipTime < clips[state].length) cut = state;
            state = name;
            clips.TryGetValue(name, out var c);
            playing = c != null;
            clipTime = c == null ? 0f : normalizedTime * c.length;
            firedUpTo = clipTime > 0f ? clipTime : -1f;
        }

        public void Rebind()
        {
            bools.Clear();
            state = cut = null;
            playing = false;
            clipTime = 0f;
        }

        /// <summary>Host extra: the clip playing (null back in Idle) and its length, for the host's look.</summary>
        public string clip { get { return playing ? state : null; } }
        public float clipLength { get { return playing ? clips[state].length : 0f; } }

        public float playbackTime { get { return clipTime; } set { clipTime = value; firedUpTo = value; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = state ?? "Idle" };
        }

        internal override void OnCloned()
        {
            clips = new Dictionary<string, Clip>(clips);
            bools = new Dictionary<string, bool>();
            state = cut = null;
            playing = false;
        }

        // Called by the frame loop: moves the clip on and sends the events whose time has come.
        internal void Advance(float dt)
        {
            if (!playing || speed == 0f) return;
            var c = clips[state];
            string playingState = state;
            clipTime += dt * speed;
            while (true)
            {
                float upTo = Math.Min(clipTime, c.length);
                for (int i = 0; i < c.events.Length; i++)
                {
                    var e = c.events[i];
                    if (e.time <= firedUpTo || e.time > upTo) continue;
                    // events sharing this time all fire before firedUpTo moves past it
                    if (i + 1 == c.events.Length || c.events[i + 1].time != e.time) firedUpTo = e.time;
                    Fire(e);
                    if (!IsAlive || !playing || state != playingState || clips[state] != c) return;
                }
                firedUpTo = upTo;
                if (clipTime < c.length) return;
                if (!c.loop || c.length <= 0f)
                {
                    clipTime = c.length; playing = false; state = null;
                    string again = cut; cut = null;
                    if (again != null && GetBool(again)) Start(again, 0f);
                    return;
                }
                clipTime -= c.length;
                firedUpTo = -1f;
            }
        }

        // The receiving method gets the event's int or string parameter, by its parameter type.
        void Fire(AnimationEvent e)
        {
            if (!Engine.Send(gameObject, e.functionName, p => p == typeof(int) ? e.intParameter : (object)e.stringParameter))
                Console.WriteLine("error: AnimationEvent '" + e.functionName + "' on animator " + name + " has no receiver!");
        }
    }
}
