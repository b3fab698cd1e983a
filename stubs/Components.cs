// Stand-in for the Unity engine: transforms, cameras, animations, audio and assets. No clip,
// sound or picture exists here: assets are blank placeholders and time is all that plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get => (parent == null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent == null ? Vector3.zero : parent.position);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            Link(newParent);
            if (was != gameObject.activeInHierarchy) Engine.Changed(gameObject, !was);
        }

        internal void Link(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return found;
        }

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(new Vector3(x, y, z));
    }

    public class RectTransform : Transform { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + d.x * focal / d.z, Screen.height / 2f + d.y * focal / d.z, d.z);
        }
    }

    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f);
            return rect != null;
        }
    }

    public class AnimationState
    {
        public string name;
        public float normalizedTime;
        public float length = 1;
        public bool enabled;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name };
        public bool isPlaying => states.Values.Any(s => s.enabled);

        public void Play(string name)
        {
            foreach (AnimationState s in states.Values) s.enabled = false;
            this[name].normalizedTime = 0;
            this[name].enabled = true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.normalizedTime = 0; }
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled))
                if ((s.normalizedTime += deltaTime / s.length) >= 1) { s.normalizedTime = 1; s.enabled = false; }
        }

        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        bool playing, paused;

        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = paused = false; time = 0; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("PlayOneShot: " + clip.name);

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            if (clip.length > 0 && time >= clip.length) { if (loop) time -= clip.length; else Stop(); }
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material
    {
        // No renderer here: a colour has nothing to tint.
        public void SetColor(string name, Color value) { }
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset;
    }

    public static class Resources
    {
        // Only sounds are loaded, and the sound files are missing: each is a blank clip named by its path.
        public static T Load<T>(string path) where T : Object => new AudioClip { name = path } as T;
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
