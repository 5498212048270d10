// Stand-in for Spine (Spine, Spine.Unity): named animations that run a fixed time and raise Complete; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        internal float time;
        internal bool done;
    }

    public class AnimationState
    {
        private readonly Spine.Unity.SkeletonAnimation owner;
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        internal AnimationState(Spine.Unity.SkeletonAnimation owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Unlike spine-csharp, which throws for a name missing from the skeleton data, any name is
        /// accepted here. Its duration comes from animationDurations, or else from
        /// animationDuration (0.5 by default).
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            float duration = owner.animationDuration;
            if (owner.animationDurations != null && animationName != null && owner.animationDurations.TryGetValue(animationName, out float d))
            {
                duration = d;
            }
            var entry = new TrackEntry { Animation = new Animation(animationName, duration), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void Advance(float dt)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry entry = pair.Value;
                if (entry.done)
                {
                    continue;
                }
                entry.time += dt;
                float duration = entry.Animation.Duration;
                // A looping entry completes once per loop; a replaced entry stops at once.
                while (entry.time >= duration && tracks.TryGetValue(pair.Key, out var current) && current == entry)
                {
                    if (entry.Loop && duration > 0f)
                    {
                        entry.time -= duration;
                    }
                    else
                    {
                        entry.done = true;
                    }
                    Complete?.Invoke(entry);
                    if (entry.done)
                    {
                        break;
                    }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float animationDuration = 0.5f;
        public Dictionary<string, float> animationDurations = new Dictionary<string, float>();
        [System.NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        public SkeletonAnimation()
        {
            state = new Spine.AnimationState(this);
        }

        private void Update()
        {
            state.Advance(Time.deltaTime);
        }
    }
}
