// Stand-in for the Unity engine (not the engine): audio state with no sound.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public sealed class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, which never clears, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}
