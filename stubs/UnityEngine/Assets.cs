// Stand-in of Unity's engine API (UnityEngine): assets and the components that show or play them.
// The prefabs, scenes, art and sound are engine assets that are not in this repository:
// Resources.Load finds none and returns null, as Unity does for a missing asset, and logs which.
// Textures, materials, clips, renderers, cameras and audio sources are blank placeholders that hold
// what is set on them.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            Debug.Log("Resources.Load: '" + path + "' is an engine asset that is not in this repository");
            return null;
        }
        public static Object Load(string path, Type type) { return Load(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path), isDone = true };
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        // Unity's bundle format is not read here: a file that is there is not a bundle that this
        // stand-in can open, and gives null as Unity does for a file it can't load.
        public static AssetBundle CreateFromFile(string path)
        {
            Debug.LogError("AssetBundle.CreateFromFile: " + (File.Exists(path) ? "can't read the bundle " : "no file ") + path);
            return null;
        }
        public Object mainAsset { get { return null; } }
        public Object Load(string name) { return null; }
        public Object[] LoadAll() { return new Object[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class TextAsset : Object
    {
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public byte[] bytes { get; set; } = new byte[0];
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; renderQueue = source.renderQueue; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        Material material_;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        // Reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (material_ == null) material_ = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                return material_;
            }
            set { material_ = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 1f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}
