// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener): nothing is heard; a source plays from Play until Stop/Pause or until its clip's length has passed.
namespace UnityEngine
{
    /// <summary>
    /// A clip's length here is a settable field that defaults to 1 second, where Unity reads it
    /// from the audio data, and a source's end time ignores pitch.
    /// </summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;

        internal static void EngineReset()
        {
            volume = 1f;
            pause = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool ignoreListenerVolume;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] bool paused;
        [System.NonSerialized] float startTime;
        [System.NonSerialized] float pausedAt;

        public bool isPlaying
        {
            get
            {
                if (playing && (clip == null || !isActiveAndEnabled || (!loop && Time.unscaledTime - startTime >= clip.length)))
                    playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            playing = true;
            paused = false;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            playing = false;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            playing = true;
            startTime += Time.unscaledTime - pausedAt;
        }
    }
}
