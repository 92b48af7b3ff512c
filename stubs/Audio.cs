// Stand-in for the Unity engine's AudioSource and AudioClip. No sound is made: a source is playing
// from Play until Stop or, unless it loops, until its clip's length has passed in real time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        // There are no sound files: a clip is only a name and a length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;

        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; }
    }
}
