// Engine stand-in: camera, audio, particles, canvas, RectTransform and TextAsset (values held, nothing drawn or heard).
using System;

namespace UnityEngine
{
    /// <summary>
    /// These components only hold values: nothing is drawn or heard, ParticleSystem.Play does
    /// nothing, and PlayOneShot plays nothing, where Unity would play the clip.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        // Width over height of the screen.
        public float aspect { get { return (float)Screen.width / Screen.height; } }
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_StartTime;

        // True from Play until Stop, or until the clip's length has passed when it does not loop.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !isActiveAndEnabled) return false;
                return loop || clip.length <= 0f || Time.realtimeSinceStartup - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = true;
            m_StartTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled)
                Debug.LogWarning("Can not play a disabled audio source");
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour
    {
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class TextAsset : Object
    {
        [SerializeField] private string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }
}
