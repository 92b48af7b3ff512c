// Stand-in for the Unity engine's Animator, Animation, AnimationClip and WrapMode. Nothing moves:
// the animator keeps its parameters, the legacy animation keeps its clips by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private List<AnimationClip> clips = new List<AnimationClip>();

        /// <summary>Adds a copy of the clip under the new name.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationClip c = Instantiate(clip);
            c.name = newName;
            clips.Add(c);
        }

        public AnimationClip GetClip(string name) { return clips.Find(c => c.name == name); }

        public bool Play() { return clip != null; }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // States are not simulated.
        public void Play(string stateName) { }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public void ResetTrigger(string name) { bools[name] = false; }
    }
}
