// Stand-in for UnityEngine.AudioSource and UnityEngine.AudioClip: playback state kept, and what starts
// playing written to EngineLoop.Log in place of the speaker.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        // Seconds; 0 when the file gives no length (then a play runs until stopped).
        public float length
        {
            get { return frequency > 0 ? samples / (float)frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public int priority = 128;

        [System.NonSerialized] bool paused;
        [System.NonSerialized] float position;

        public bool isPlaying
        {
            get { return playing.Contains(this) && !paused; }
        }

        public float time
        {
            get { return position; }
            set { position = value; }
        }

        internal override void EngineEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        internal override void EngineDisable()
        {
            playing.Remove(this);
            paused = false;
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled)
            {
                return true;
            }
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            position = 0f;
            paused = false;
            if (!playing.Contains(this))
            {
                playing.Add(this);
            }
            EngineLoop.Log("[audio] play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// Only writes the clip name to the log. volumeScale is ignored, and the source never joins
        /// playing, so isPlaying stays false. In Unity, isPlaying is true while a one-shot sounds.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            EngineLoop.Log("[audio] one-shot " + clip.name);
        }

        public void Pause()
        {
            if (playing.Contains(this))
            {
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused && playing.Contains(this))
            {
                paused = false;
                EngineLoop.Log("[audio] resume " + clip.name + (loop ? " (loop)" : ""));
            }
        }

        public void Stop()
        {
            playing.Remove(this);
            paused = false;
            position = 0f;
        }

        // Moves playback on; a clip that is not looping stops at its end.
        internal static void Advance(float dt)
        {
            foreach (AudioSource s in playing.ToArray())
            {
                if (s.destroyed || s.clip == null)
                {
                    playing.Remove(s);
                    continue;
                }
                if (s.paused || s.clip.length <= 0f)
                {
                    continue;
                }
                s.position += dt * s.pitch;
                if (s.position >= s.clip.length)
                {
                    if (s.loop)
                    {
                        s.position %= s.clip.length;
                    }
                    else
                    {
                        s.Stop();
                    }
                }
            }
        }
    }
}
