// Stand-in for Unity's Animator: triggers, bools and plays are recorded; clips that the scene's data adds play in
// game time, sending their events to the GameObject and switching named children on and off at their keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent { public string functionName; public float time; }

    public class AnimationClip : Object
    {
        public float length;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public readonly List<(float time, string child, bool active)> keys = new List<(float, string, bool)>();
        public AnimationClip(string name) { this.name = name; }
        public AnimationClip Event(float time, string function) { events.Add(new AnimationEvent { time = time, functionName = function }); length = Math.Max(length, time); return this; }
        public AnimationClip Key(float time, string child, bool active) { keys.Add((time, child, active)); length = Math.Max(length, time); return this; }
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string defaultClip;
        public float speed = 1;
        [NonSerialized] public readonly List<string> Triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] float clipTime;

        /// <summary>
        /// A trigger starts the clip of the same name at once, or nothing when none matches, where
        /// Unity's Animator sets a parameter that state-machine transitions read; ResetTrigger does
        /// nothing here.
        /// </summary>
        public void SetTrigger(string name) { Triggers.Add(name); Start(name); }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void Play(string name) => SetTrigger(name);
        public void Play(string name, int layer, float time) => Play(name);
        public string CurrentClip => playing?.name;

        void Start(string name)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == name);
            if (clip == null) return;
            playing = clip;
            clipTime = -1;
            Advance(0);
        }

        internal override void EngineEnable() { if (defaultClip != null) Start(defaultClip); }
        internal override void EngineUpdate() => Advance(Time.deltaTime * speed);

        void Advance(float dt)
        {
            if (playing == null) return;
            AnimationClip clip = playing;
            float from = clipTime, to = clipTime < 0 ? 0 : clipTime + dt;
            clipTime = to;
            foreach (var key in clip.keys.Where(k => k.time > from && k.time <= to))
                transform.Find(key.child)?.gameObject.SetActive(key.active);
            foreach (AnimationEvent e in clip.events.Where(e => e.time > from && e.time <= to))
                if (playing == clip) gameObject.SendMessage(e.functionName);
            if (playing == clip && to >= clip.length) playing = null;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Defaults to true in this stub; a new collider in Unity is not a trigger.
        /// </summary>
        public bool isTrigger = true;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(100, 100);
        public Rect WorldRect()
        {
            Vector3 scale = transform.lossyScale, p = transform.position;
            float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
            return new Rect(p.x + offset.x * scale.x - w / 2, p.y + offset.y * scale.y - h / 2, w, h);
        }
    }
}
