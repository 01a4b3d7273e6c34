// Stands in for Unity's cameras, renderers, sprites, materials, animator, audio, particles and immediate-mode GUI.
// Nothing is drawn or heard: orthographic cameras convert between screen and world and give their view's planes,
// renderers report bounds from their sprite or points, audio sources keep time while playing, and the rest keeps
// the values it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public RenderTexture targetTexture;

        public Camera() => all.Add(this);

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.FirstOrDefault(c => c.alive && c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The view is always treated as orthographic and unrotated; Unity's Camera also applies
        /// its rotation and perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);

        internal Plane[] FrustumPlanes()
        {
            var c = transform.position;
            return new[]
            {
                new Plane(Vector3.right, c + Vector3.left * HalfWidth),
                new Plane(Vector3.left, c + Vector3.right * HalfWidth),
                new Plane(Vector3.up, c + Vector3.down * orthographicSize),
                new Plane(Vector3.down, c + Vector3.up * orthographicSize),
                new Plane(Vector3.forward, c + Vector3.forward * nearClipPlane),
                new Plane(Vector3.back, c + Vector3.forward * farClipPlane)
            };
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p =>
            p.GetDistanceToPoint(new Vector3(p.normal.x >= 0 ? bounds.max.x : bounds.min.x,
                p.normal.y >= 0 ? bounds.max.y : bounds.min.y, p.normal.z >= 0 ? bounds.max.z : bounds.min.z)) >= 0);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material own;
        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            // The new copy takes over only mainTextureOffset from the shared material; the copy
            // Unity makes keeps all of the shared material's properties.
            get => own != null && own == sharedMaterial ? own : own = sharedMaterial = new Material { mainTextureOffset = sharedMaterial?.mainTextureOffset ?? default };
            set => own = sharedMaterial = value;
        }
        /// <summary>
        /// A MeshRenderer, with no override, reports a zero-size box at its position; Unity gives
        /// the world-space box of its mesh.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds => sprite == null ? transform.WorldBox(Vector3.zero, Vector3.zero) : transform.WorldBox(sprite.bounds.center, sprite.bounds.size);
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public float startWidth, endWidth;
        public bool useWorldSpace = true;
        public Gradient colorGradient = new Gradient();

        public int numPositions
        {
            get => positions.Count;
            set
            {
                if (value < positions.Count)
                    positions.RemoveRange(value, positions.Count - value);
                while (positions.Count < value)
                    positions.Add(Vector3.zero);
            }
        }

        public void SetVertexCount(int count) => numPositions = count;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public override Bounds bounds
        {
            get
            {
                var result = new Bounds(positions.FirstOrDefault(), Vector3.zero);
                positions.ForEach(result.Encapsulate);
                return result;
            }
        }
    }

    public class Gradient
    {
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        // There is no texture memory here to free.
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        // The pivot (0..1 of the rect) is the sprite's origin, so the bounds sit around it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            return new Sprite { bounds = new Bounds(Vector3.Scale(new Vector3(0.5f - pivot.x, 0.5f - pivot.y), size), size) };
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The property name is ignored, so every name sets mainTextureOffset; Unity sets the
        /// texture property with that name.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) => mainTextureOffset = value;
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing, so dest is left as it was; Unity copies source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public enum FontStyle { Normal, Bold }
    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public string text;
    }

    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        public float gravityModifier;
        public float startLifetime = 5;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public static int StringToHash(string name) => name.GetHashCode();
        /// <summary>
        /// A trigger stays set once set, since nothing here consumes it; Unity's Animator resets a
        /// trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;
        public int priority = 128;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip != null && time >= clip.length)
                time = 0;
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying || clip == null)
                return;
            time += seconds;
            if (time < clip.length)
                return;
            if (loop && clip.length > 0)
                time %= clip.length;
            else
            {
                time = clip.length;
                isPlaying = false;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin;

        /// <summary>
        /// Draws nothing and returns true on the frame the left button goes down inside the rect;
        /// Unity's button fires on release over it.
        /// </summary>
        public static bool Button(Rect position, string text) =>
            Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }
}
