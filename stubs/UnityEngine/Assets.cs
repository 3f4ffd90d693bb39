// Stand-in for Unity assets and media components (Sprite, Texture2D, AudioClip, AudioSource, Animator, Renderer, Camera...): plain holders, no output; not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public class Texture : Object { public int width { get; protected set; } = 64; public int height { get; protected set; } = 64; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public TextureFormat format => TextureFormat.RGBA32;
        /// <summary>
        /// Returns a new zero-filled array sized for RGBA32 on each call, while Unity returns the
        /// texture's own pixel bytes.
        /// </summary>
        public byte[] GetRawTextureData() => new byte[width * height * 4];
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Sprite : Object
    {
        Texture2D tex = new Texture2D();
        public Texture2D texture => tex;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(tex.width / 100f, tex.height / 100f, 0f));
        /// <summary>
        /// The rect and pivot are ignored in this stub: the sprite always covers the whole texture,
        /// and its bounds are centred on zero at 100 pixels per unit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { tex = texture, name = texture?.name ?? "" };
    }

    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo { }
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public bool loaded { get; private set; } = true;
        public bool LoadAudioData() { loaded = true; return true; }
        public bool UnloadAudioData() { loaded = false; return true; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public float volume = 1f, time;
        public bool mute, loop;
        float startedAt;
        // A clip that is not looped stops playing after its length.
        public bool isPlaying => playing && enabled && clip != null && (loop || Time.time - startedAt < clip.length);
        public void Play() { playing = clip != null; time = 0f; startedAt = Time.time; }
        public void Stop() { playing = false; time = 0f; }
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public string currentState = "";
        /// <summary>
        /// Each call adds another entry and ResetTrigger removes only one, whereas a Unity trigger
        /// is a single flag that one reset clears.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer) => currentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
        public void PlayInFixedTime(string stateName) => currentState = stateName;
        public void PlayInFixedTime(string stateName, int layer) => currentState = stateName;
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) => currentState = stateName;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }
    public class SpriteRenderer : Renderer { public Sprite sprite = new Sprite { name = "Sprite" }; public Color color = Color.white; }
    // A box: size and offset in the object's scaled units; a trigger sends OnTriggerEnter2D/Exit2D.
    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 size = Vector2.one; public Vector2 offset; }
    public class TextMesh : Component { public string text = ""; }
    public static class TouchScreenKeyboard { public static bool visible => false; }

    // No projection: screen, world and viewport points are the same numbers (viewport scaled by the screen size).
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
                // With no camera tagged MainCamera this stub makes a new one, where Unity returns
                // null.
                return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(p);
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? System.Text.Encoding.UTF8.GetString(data, 3, data.Length - 3) : System.Text.Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }
}
