// Stand-in for the DragonBones runtime for Unity, without drawing: an armature plays the animations
// its art lists (length, play times, frame events) on the game clock and dispatches "frameEvent" and
// "complete" to its listeners. Slots are child GameObjects with a MeshRenderer, made on first ask.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public const string COMPLETE = "complete";
        public string name;
    }

    /// <summary>The armature's art, a shared asset: for each animation its length in seconds, play times
    /// (0 = loop) and frame events. Blank art has none.</summary>
    public class DragonBonesArt : Object
    {
        internal readonly Dictionary<string, AnimationArt> animations = new Dictionary<string, AnimationArt>();

        public DragonBonesArt Add(string animationName, float length, int playTimes, params (float time, string name)[] events)
        {
            animations[animationName] = new AnimationArt { length = length, playTimes = playTimes, events = events };
            return this;
        }
    }

    internal class AnimationArt
    {
        internal float length;
        internal int playTimes;
        internal (float time, string name)[] events;
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public DragonBonesArt art;
        public int sortingOrder;
        Armature armatureInstance;
        Animation animationInstance;
        readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

        public Armature armature => armatureInstance ??= new Armature { owner = this };
        public Animation animation => animationInstance ??= new Animation { owner = this };

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener) =>
            listeners[type] = listeners.TryGetValue(type, out var old) ? old + listener : listener;

        internal void Dispatch(string type, string name)
        {
            if (listeners.TryGetValue(type, out var listener)) listener(type, new EventObject { name = name });
        }

        void Update() => animation.Advance(Time.deltaTime);
    }

    public class Armature
    {
        internal UnityArmatureComponent owner;

        public Slot GetSlot(string name)
        {
            Transform arm = owner.transform;
            for (int i = 0; i < arm.childCount; i++)
                if (arm.GetChild(i).gameObject.name == name) return arm.GetChild(i).GetComponent<Slot>();
            var go = new GameObject(name);
            go.transform.SetParent(arm, false);
            go.AddComponent<MeshRenderer>();
            return go.AddComponent<Slot>();
        }
    }

    public class Slot : Component
    {
        public int displayIndex;
        public string displayController;
    }

    public class Animation
    {
        internal UnityArmatureComponent owner;
        public float timeScale = 1;
        AnimationArt playing;
        float time;
        int playTimes;

        public void FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0, string group = null) => Play(animationName, playTimes);

        /// <summary>Starts the animation from 0; -1 plays it the art's number of times.</summary>
        public void Play(string animationName, int playTimes = -1)
        {
            AnimationArt clip = null;
            owner.art?.animations.TryGetValue(animationName, out clip);
            playing = clip;
            time = 0;
            this.playTimes = clip == null ? 0 : playTimes < 0 ? clip.playTimes : playTimes;
        }

        /// <summary>Fires each frame event passed in [from, to), those at the very end when the plays finish,
        /// then "complete".</summary>
        internal void Advance(float deltaTime)
        {
            AnimationArt clip = playing;
            if (clip == null) return;
            float from = time, end = playTimes > 0 ? playTimes * clip.length : float.PositiveInfinity;
            time = System.Math.Min(time + deltaTime * timeScale, end);
            bool finished = time >= end;
            for (int k = (int)(from / clip.length); k * clip.length <= time && (playTimes == 0 || k < playTimes); k++)
                foreach (var (at, name) in clip.events)
                {
                    float t = k * clip.length + at;
                    if (t >= from && (t < time || finished && t <= time) && playing == clip) owner.Dispatch(EventObject.FRAME_EVENT, name);
                }
            if (finished && playing == clip)
            {
                playing = null;
                owner.Dispatch(EventObject.COMPLETE, null);
            }
        }
    }
}
