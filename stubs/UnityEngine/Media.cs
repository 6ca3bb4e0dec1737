// Stand-in for the Unity engine (not Unity's code): audio, renderers, sprites, materials, textures,
// particle systems, the camera's visibility messages and GUI labels. Nothing is drawn or heard: the
// host prints what would be.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener { public static bool pause; }

    // Plays on the unscaled clock: a clip plays until its length has run out, or until Stop if looped;
    // giving it another clip stops the one playing, as in Unity.
    public class AudioSource : Behaviour
    {
        AudioClip source;
        public AudioClip clip { get { return source; } set { if (value != source) playing = null; source = value; } }
        public bool loop;
        public float volume = 1f;
        AudioClip playing;
        double playEnd;
        List<(AudioClip clip, double end)> shots = new List<(AudioClip, double)>();

        public void Play() { playing = clip; playEnd = Engine.realTime + (clip != null ? clip.length : 0); }
        public void Stop() { playing = null; shots.Clear(); }
        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) shots.Add((oneShot, Engine.realTime + oneShot.length)); }
        public bool isPlaying { get { return PlayingClips().Count > 0; } }

        public List<AudioClip> PlayingClips()
        {
            var list = new List<AudioClip>();
            if (playing != null && (loop || Engine.realTime < playEnd)) list.Add(playing);
            shots.RemoveAll(s => Engine.realTime >= s.end);
            foreach (var s in shots) list.Add(s.clip);
            return list;
        }
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class Material : Object { public Texture2D mainTexture; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class ParticleSystem : Component
    {
        Transform[] planes = new Transform[0];
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }

        public CollisionModule collision { get { return new CollisionModule(this); } }

        public struct CollisionModule
        {
            readonly ParticleSystem system;
            internal CollisionModule(ParticleSystem system) { this.system = system; }
            public void SetPlane(int index, Transform transform)
            {
                if (index >= system.planes.Length) System.Array.Resize(ref system.planes, index + 1);
                system.planes[index] = transform;
            }
            public Transform GetPlane(int index) { return index < system.planes.Length ? system.planes[index] : null; }
        }
    }

    // Orthographic: a renderer is seen while its object lies within orthographicSize above or below
    // and orthographicSize × aspect beside the camera on the object tagged MainCamera.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, aspect = 16f / 9f;
        static HashSet<Renderer> visible = new HashSet<Renderer>();

        internal static void Clear() { visible.Clear(); }

        internal static void UpdateVisibility()
        {
            GameObject camObject = GameObject.FindGameObjectWithTag("MainCamera");
            Camera cam = camObject != null ? camObject.GetComponent<Camera>() : null;
            if (cam == null || !cam.enabled) return;
            Vector3 c = cam.transform.position;
            var now = new HashSet<Renderer>();
            foreach (Renderer r in Engine.Live<Renderer>())
            {
                Vector3 p = r.transform.position;
                if (Mathf.Abs(p.x - c.x) <= cam.orthographicSize * cam.aspect && Mathf.Abs(p.y - c.y) <= cam.orthographicSize) now.Add(r);
            }
            foreach (Renderer r in now)
                if (!visible.Contains(r)) Engine.SendToObject(r.gameObject, "OnBecameVisible");
            foreach (Renderer r in visible)
                if (!now.Contains(r) && r != null && r.gameObject.activeInHierarchy) Engine.SendToObject(r.gameObject, "OnBecameInvisible");
            visible = now;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // The labels drawn in the last frame, for the host's print of the screen.
        internal static readonly List<string> labels = new List<string>();
        public static IReadOnlyList<string> Labels { get { return labels; } }
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
