// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Camera, Physics with plane
// colliders, LayerMask, PlayerPrefs in GAME_DATA_DIR, Resources, Application, SystemInfo,
// QualitySettings, Debug, and the components that only record what they are told (AudioSource,
// Animator, renderers, ParticleSystem, CharacterController). Nothing is drawn or sounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The host's frame.</summary>
        public static float deltaTime => 1f / 30f;

        public static float time { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
        static readonly Queue<KeyCode> keyFrames = new Queue<KeyCode>();
        static Touch[] current = new Touch[0];
        static KeyCode currentKey;

        public static Touch[] touches => current;

        public static int touchCount => current.Length;

        /// <summary>As on a phone, the first touch stands for mouse button 0; the position stays after it ends.</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && current.Length > 0
            && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;

        public static bool GetMouseButtonDown(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;

        public static bool GetKeyDown(KeyCode key) => currentKey == key;

        /// <summary>Host interface: the touches of one coming frame each.</summary>
        public static void QueueTouches(params Touch[] frame) => touchFrames.Enqueue(frame);

        /// <summary>Host interface: a key pressed in one coming frame.</summary>
        public static void QueueKey(KeyCode key) => keyFrames.Enqueue(key);

        internal static void NextFrame()
        {
            current = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
            if (current.Length > 0) mousePosition = current[0].position;
            currentKey = keyFrames.Count > 0 ? keyFrames.Dequeue() : KeyCode.None;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1334;
        public static int height => 750;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (2 * pos.x / Screen.width - 1) * TanHalf * Aspect;
            float y = (2 * pos.y / Screen.height - 1) * TanHalf;
            // The ray starts at the camera's position. Unity starts it on the camera's near clip
            // plane.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float x = (local.x / (local.z * TanHalf * Aspect) + 1) / 2 * Screen.width;
            float y = (local.y / (local.z * TanHalf) + 1) / 2 * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }

    /// <summary>An endless horizontal plane at the object's height.</summary>
    public class Collider : Component { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            direction = direction.normalized;
            foreach (GameObject go in Engine.SceneObjects())
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0 || Math.Abs(direction.y) < 1e-6f) continue;
                Vector3 p = go.transform.position;
                float t = (p.y - origin.y) / direction.y;
                if (t < 0 || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + direction * t, distance = t, collider = c };
                hit = true;
            }
            return hit;
        }
    }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Plane", "RedTeam", "BlueTeam", "Drag" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each set rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;

        public static string GetString(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";

        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
    }

    public static class Application
    {
        /// <summary>The data folder: GAME_DATA_DIR, else a folder under the home directory.</summary>
        public static string dataPath
        {
            get
            {
                // Unity's dataPath is the game's own data folder. This one is a writable folder,
                // chosen by the environment variable and created if absent.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quitRequested = true;
        }

        /// <summary>
        /// Only prints the link, whereas Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class SystemInfo
    {
        /// <summary>A GUID made once and kept in the data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.dataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString());
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        public static ShadowQuality shadows = ShadowQuality.All;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Records the clip it is told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until the object is disabled, and no clip is needed. In Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;

        // Deactivating its object stops the source.
        void OnDisable() => isPlaying = false;
    }

    /// <summary>Records parameters, triggers and the state it is told to play.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public readonly List<string> triggers = new List<string>();
        public string state;

        public void SetInteger(string name, int value) => integers[name] = value;

        public void SetTrigger(string name) => triggers.Add(name);

        public void Play(string stateName) => state = stateName;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Vector2 mainTextureScale = new Vector2(1, 1);

        public Material(string name) { this.name = name; }

        public void SetVector(string name, Vector4 value) => values[name] = value;

        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public Material material
        {
            get
            {
                // Returns the shared material itself, so changes reach every renderer holding it.
                // Unity's material getter gives this renderer its own copy.
                if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material(name) };
                return sharedMaterials[0];
            }
            set => sharedMaterials = new[] { value };
        }

        public Material[] materials { get => (Material[])sharedMaterials.Clone(); set => sharedMaterials = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    /// <summary>Moves by the motion it is given; nothing collides.</summary>
    public class CharacterController : Component
    {
        public float height = 2f;

        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        /// <summary>For a screen-space canvas: the point relative to the rectangle's pivot.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
