// A plain stand-in for the Unity engine: camera, sprites, texts, UI and audio. Nothing is drawn and
// no sound is made: the host prints what is shown, and each clip played is printed with its pitch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60;
        public static Camera main => Host.Live<Camera>().FirstOrDefault();
        public float aspect => (float)Screen.width / Screen.height;

        // The camera looks along z; the point lies p.z in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x / Screen.width * 2 - 1) * half * aspect, at.y + (p.y / Screen.height * 2 - 1) * half, at.z + p.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;   // the sprite's size in world units, set by the host
        public Bounds bounds => new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y));
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        float playedAt = -1;

        public bool isPlaying => playedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - playedAt < clip.length);

        public void Play()
        {
            playedAt = Time.realtimeSinceStartup;
            Report(clip);
        }

        public void Stop() => playedAt = -1;
        public void PlayOneShot(AudioClip clip) => Report(clip);
        void Report(AudioClip c) => Console.WriteLine($"Audio: {c?.name} (pitch {pitch:0.###}{(loop ? ", loop" : "")})");
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
